/*
 * Defines the argument objects passed with news-UI events. Each is a mutable holder derived from
 * EventArgs and checks none of its values. ControlCloseEventArgs carries three values, and the
 * title, symbol, navigation and filter classes carry one each. The navigation and filter classes
 * take their value in the constructor but keep a public setter, so a handler can replace it, and
 * any other code holding the same instance then reads the new value.
 */
using System;

namespace caltaVan.UI.News
{
    /// <summary>
    /// There is no constructor, so ControlIndex starts at 0 and both strings start at null until
    /// the raiser sets them. Nothing checks that the index is in range.
    /// </summary>
    public class ControlCloseEventArgs : EventArgs
    {
        private int controlIndex;
        private string controlCategory;
        private string uniqueID;

        public int ControlIndex
        {
            get
            {
                return controlIndex;
            }
            set
            {
                controlIndex = value;
            }
        }

        public string ControlCategory
        {
            get
            {
                return controlCategory;
            }
            set
            {
                controlCategory = value;
            }
        }

        public string UniqueID
        {
            get
            {
                return uniqueID;
            }
            set
            {
                uniqueID = value;
            }
        }
    }

    public class TitleChangedEventArgs : EventArgs
    {
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
    }

    public class SymbolChangedEventArgs : EventArgs
    {
        private string symbol;
        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

    }

    public class StoryNavigationEventArgs : EventArgs
    {
        private StoryNavigationType navigationType;

        public StoryNavigationEventArgs(StoryNavigationType navigationType)
        {
            this.navigationType = navigationType;
        }
        public StoryNavigationType NavigationType
        {
            get { return navigationType; }
            set { navigationType = value; }
        }
    }

    public class FilterStatusEventArgs : EventArgs
    {
        private FilterType filterType;

        public FilterStatusEventArgs(FilterType filterType)
        {
            this.filterType = filterType;
        }
        public FilterType FilterType
        {
            get { return filterType; }
            set { filterType = value; }
        }
    }

}
