/*
 * Stacks story views as docked StoryUserControls, with only the front one visible. An Empty
 * placeholder comes first; real stories get an Index in creation order starting at 1, and each
 * carries Total, the count of open stories. storyList keeps Indexes in the order they were last
 * added or shown, so its last entry is the active story. Adding, showing and closing stories
 * renumber these and raise OnStoryNavigationEvent so listeners can enable or disable back and
 * forward. Symbol changes from stories are passed on, and search and colour calls go to the active
 * story.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.UI.News
{
    /// <summary>
    /// Listeners get a StoryNavigationType telling them to enable or disable the back or forward
    /// command.
    /// </summary>
    public delegate void StoryNavigationHandler(Object sender, StoryNavigationEventArgs args);

    public class StoryManagerUserControl : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// Starts as [0] for the placeholder, then holds each real story's Index once. Order is by
        /// most recent add or show, with the active story last.
        /// </summary>
        private List<int> storyList = new List<int>();
        private String searchString = "";
        /// <summary>
        /// This is the Index of the story in front; 0 refers to the placeholder.
        /// </summary>
        private int activeIndex;

        public StoryManagerUserControl()
        {
            InitializeComponent();
            // The Empty placeholder is the first child. Every story loop skips it by Story_Type,
            // and the 0 in storyList stands for it.
            StoryUserControl uc = new StoryUserControl(StoryType.Empty);
            storyList.Add(0);

            Controls.Add(uc);
            uc.Dock = DockStyle.Fill;

            uc.ContextMenuStrip = this.ContextMenuStrip;
        }

        public string SearchString { get => searchString; set => searchString = value; }

        public void AddStory(String uniqueID, String story, DataTable dtKeywords)
        {
            StoryUserControl uc = new StoryUserControl(StoryType.Both);
            uc.UniqueID = uniqueID;
            uc.StoryText = story;
            uc.Keywords = dtKeywords;
            uc.OnControlCloseEvent += uc_OnControlCloseEvent;
            uc.OnSymbolChangedEvent += uc_OnSymbolChangedEvent;

            // If real stories already exist, each one's Total goes up by one before the new story
            // joins. With only the placeholder present, nothing changes.
            if (Controls.Count != 1)
                incrementTotalInfoForAllStories();

            // Index is the child count before the add, so stories number 1, 2, 3…. The new story's
            // Total equals its Index, which is the new story count.
            activeIndex = Controls.Count;

            storyList.Add(activeIndex);

            Controls.Add(uc);

            uc.Index = activeIndex;
            uc.Total = activeIndex;
            uc.Dock = DockStyle.Fill;
            uc.StoryTextControl.ContextMenuStrip = this.ContextMenuStrip;
            uc.SearchString = searchString;
            // BringToFront makes this story the visible one. It also moves it to the front of
            // Controls, so position in Controls does not follow Index, which is why other methods
            // look stories up by Index.
            uc.BringToFront();

            // also handle story navigation here

            if (Controls.Count == 1 || Controls.Count == 2)
            {
                // Controls now includes the new story, so a count of 2 means it is the only real
                // story and back is disabled. A larger count enables back.
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableBack));
            }
            else
            {
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.EnableBack));
            }

            // The new story has the highest Index, so there is nothing to move forward to.
            fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableForward));
        }

        public event SymbolChangedHandler OnSymbolChangedEvent;
        public event StoryNavigationHandler OnStoryNavigationEvent;

        private void fireOnSymbolChangedEvent(Object sender, SymbolChangedEventArgs args)
        {
            OnSymbolChangedEvent?.Invoke(sender, args);
        }

        private void fireOnStoryNavigationEvent(Object sender, StoryNavigationEventArgs args)
        {
            OnStoryNavigationEvent?.Invoke(sender, args);
        }

        private void StoryManagerUserControl_Load(object sender, EventArgs e)
        {

        }

        private void uc_OnSymbolChangedEvent(object sender, SymbolChangedEventArgs args)
        {
            fireOnSymbolChangedEvent(sender, args);
        }

        /// <summary>
        /// Renumbers after the story at args.ControlIndex closes. Earlier stories lose one from
        /// Total; later stories lose one from both Index and Total. With stories 1–3 and 2 closing,
        /// story 3 becomes Index 2, Total 2, and story 1 gets Total 2.
        /// </summary>
        void uc_OnControlCloseEvent(object sender, ControlCloseEventArgs args)
        {
            foreach (Control control in Controls)
            {
                StoryUserControl uc = (StoryUserControl)control;
                if (uc.Story_Type != StoryType.Empty)
                {
                    if (uc.Index < args.ControlIndex) uc.Total--;

                    if (uc.Index > args.ControlIndex)
                    {
                        uc.Index--;
                        uc.Total--;
                    }
                }
            }

            // The last history entry is the active story, and that entry is the one dropped.
            storyList.RemoveAt(storyList.Count - 1);

            // Entries above the closed Index shift down to match the renumbered stories. For
            // example, [0,1,3] becomes [0,1,2].
            for (int i = 0; i < storyList.Count; i++)
            {
                if (storyList[i] > args.ControlIndex)
                    storyList[i] = storyList[i] - 1;
            }

            // The story shown most recently before it becomes active again; if only [0] is left,
            // that is the placeholder.
            activeIndex = storyList[storyList.Count - 1];

            // A history of one or two entries means at most one real story remains, so back is
            // disabled.
            if (storyList.Count == 1 || storyList.Count == 2)
            {
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableBack));
            }
            else
            {
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.EnableBack));
            }

            fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableForward));
        }

        private void StoryManagerUserControl_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Compares UniqueID ordinally and ignores case, skipping the placeholder.
        /// </summary>
        public bool ExistStory(String uniqueID)
        {
            foreach (Control control in Controls)
            {
                StoryUserControl uc = (StoryUserControl)control;
                if (uc.Story_Type != StoryType.Empty)
                {
                    if (String.Equals(uniqueID, uc.UniqueID, StringComparison.OrdinalIgnoreCase)) //don't use IndexOf().  It returns the same value when you move up or down in a grid.
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks stories up by their Index, not their position in Controls.
        /// </summary>
        public bool ExistStory(int index)
        {
            foreach (Control control in Controls)
            {
                StoryUserControl uc = (StoryUserControl)control;
                if (uc.Story_Type != StoryType.Empty)
                {
                    if (uc.Index == index)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Brings the story with a matching UniqueID to the front, gives it the current search
        /// string and makes its Index active. If several match, the last one visited ends up on
        /// top. It returns whether any match was found.
        /// </summary>
        public bool ShowStory(String uniqueID)
        {
            bool exists = false;

            foreach (Control control in Controls)
            {
                StoryUserControl uc = (StoryUserControl)control;

                if (uc.Story_Type != StoryType.Empty)
                {
                    if (String.Equals(uniqueID, uc.UniqueID, StringComparison.OrdinalIgnoreCase))
                    {
                        activeIndex = uc.Index;
                        uc.SearchString = searchString;
                        uc.BringToFront();
                        exists = true;
                    }
                }
            }

            if (exists)
            {
                // The shown story's Index moves to the end of storyList, keeping the history
                // ordered by most recent show.
                int pos = -1;
                for (int i = 0; i < storyList.Count; i++)
                {
                    if (storyList[i] == activeIndex)
                    {
                        pos = i;
                        break;
                    }
                }

                if (pos != -1)
                {
                    storyList.RemoveAt(pos);
                    storyList.Add(activeIndex);
                }
            }

            // With at most one real story there is nowhere to navigate, so both commands are
            // disabled.
            if (Controls.Count == 1 || Controls.Count == 2)
            {
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableBack));
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableForward));
            }
            else
            {
                // Back and forward follow Index (creation order), not the history order.
                if (activeIndex == 1)
                {
                    fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableBack));
                }

                // storyList.Count - 1 is the number of real stories, which is also the highest
                // Index. With 3 stories, Index 3 disables forward, and Index 2 enables both
                // commands.
                if (activeIndex == storyList.Count - 1)
                {
                    fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableForward));
                }

                if (activeIndex > 1)
                {
                    fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.EnableBack));
                }

                if (activeIndex < storyList.Count - 1)
                {
                    fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.EnableForward));
                }
            }

            // If nothing matched, activeIndex keeps its old value, but navigation events are still
            // raised from it.
            return exists;
        }

        /// <summary>
        /// Same as the string overload, except that it matches on Index; MoveBack and MoveForward
        /// call it.
        /// </summary>
        public bool ShowStory(int index)
        {
            bool exists = false;

            foreach (Control control in Controls)
            {
                StoryUserControl uc = (StoryUserControl)control;

                if (uc.Story_Type != StoryType.Empty)
                {
                    if (uc.Index == index)
                    {
                        activeIndex = uc.Index;
                        uc.SearchString = searchString;
                        uc.BringToFront();
                        exists = true;
                    }
                }
            }

            if (exists)
            {
                int pos = -1;
                for (int i = 0; i < storyList.Count; i++)
                {
                    if (storyList[i] == activeIndex)
                    {
                        pos = i;
                        break;
                    }
                }

                if (pos != -1)
                {
                    storyList.RemoveAt(pos);
                    storyList.Add(activeIndex);
                }
            }

            if (Controls.Count == 1 || Controls.Count == 2)
            {
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableBack));
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableForward));
            }
            else
            {
                if (activeIndex == 1)
                {
                    fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableBack));
                }

                if (activeIndex == storyList.Count - 1)
                {
                    fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableForward));
                }

                if (activeIndex > 1)
                {
                    fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.EnableBack));
                }

                if (activeIndex < storyList.Count - 1)
                {
                    fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.EnableForward));
                }
            }

            return exists;
        }

        public void MoveBack()
        {
            // Going back stops at Index 1, so navigation never lands on the placeholder.
            if (activeIndex > 1)
            {
                // activeIndex is changed before ShowStory runs. ShowStory then moves that Index to
                // the end of the history and raises the navigation events.
                int index = --activeIndex;
                ShowStory(index);
            }
        }

        public void MoveForward()
        {
            // Controls.Count - 1 is the highest Index given out, because each Index was the child
            // count before its add. With a placeholder and 3 stories, forward goes up to 3.
            if (activeIndex < Controls.Count - 1)
            {
                int index = ++activeIndex;
                ShowStory(index);
            }
        }

        private void incrementTotalInfoForAllStories()
        {
            // Runs before a new story is added, so afterwards every real story's Total equals the
            // new story count.
            foreach (Control control in Controls)
            {
                StoryUserControl uc = (StoryUserControl)control;
                if (uc.Story_Type != StoryType.Empty)
                    uc.Total++;
            }
        }

        /// <summary>
        /// Searches by Index because BringToFront reorders Controls. The placeholder is not
        /// skipped, and the method returns null when no child has the active Index.
        /// </summary>
        public StoryUserControl GetActiveStoryControl()
        {
            foreach (Control control in Controls)
            {
                StoryUserControl uc = (StoryUserControl)control;
                if (uc.Index == activeIndex)
                {
                    return uc;
                }
            }

            return null;
        }

        public String GetActiveStorySelection()
        {
            // This and GetActiveStoryText dereference the lookup directly, so a null result throws
            // NullReferenceException.
            return GetActiveStoryControl().StoryTextControl.SelectedText;
        }

        public String GetActiveStoryText()
        {
            return GetActiveStoryControl().StoryTextControl.Text;
        }

        /// <summary>
        /// The current search string is pushed to the active story first, so it searches for the
        /// latest value.
        /// </summary>
        public void FindSearchString()
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SearchString = searchString;
            uc.FindSearchString();
        }

        #region "Color Stuff"

        /// <summary>
        /// This setter and the ones below it change only the active story; ColorAllStories covers
        /// every child.
        /// </summary>
        internal void SetStoryGridColors(Color backcolor, Color forecolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryGridColors(backcolor, forecolor);
        }

        internal void SetStoryGridForeColor(Color forecolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryGridForeColor(forecolor);
        }

        internal void SetStoryGridBackColor(Color backcolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryGridBackColor(backcolor);
        }

        internal void SetStoryGridBorderColors(Color color)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryGridBorderColors(color);
        }

        internal void SetStoryActiveRowAppearance(Color backcolor, Color forecolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryActiveRowAppearance(backcolor, forecolor);
        }

        internal void SetStoryActiveRowAppearanceForeColor(Color forecolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryActiveRowAppearanceForeColor(forecolor);
        }

        internal void SetStoryActiveRowAppearanceBackColor(Color backcolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryActiveRowAppearanceBackColor(backcolor);
        }

        internal void SetStoryHeaderAppearance(Color backcolor, Color forecolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryHeaderAppearance(backcolor, forecolor);
        }

        internal void SetStoryHeaderAppearanceForeColor(Color forecolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryHeaderAppearanceForeColor(forecolor);
        }

        internal void SetStoryHeaderAppearanceBackColor(Color backcolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryHeaderAppearanceBackColor(backcolor);
        }

        internal void SetStoryCaptionAppearance(Color backcolor, Color forecolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryCaptionAppearance(backcolor, forecolor);
        }

        internal void SetStoryCaptionAppearanceForeColor(Color forecolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryCaptionAppearanceForeColor(forecolor);
        }

        internal void SetStoryCaptionAppearanceBackColor(Color backcolor)
        {
            StoryUserControl uc = GetActiveStoryControl();
            uc.SetStoryCaptionAppearanceBackColor(backcolor);
        }

        public void ColorAllStories(Color backColorDefault, Color foreColorDefault, Color gridColor, Color backColorHighlightRow, Color foreColorHighlightRow, Color backColorTableHeaders, Color foreColorTableHeaders, Color backColorTitleHeader, Color foreColorTitleHeader)
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                // Every child is cast and coloured, including the placeholder. The cast requires
                // every child to be a StoryUserControl.
                StoryUserControl uc = (StoryUserControl)Controls[i];

                //Set story grid colors
                uc.SetStoryGridColors(backColorDefault, foreColorDefault);

                //Set story grid border colors
                uc.SetStoryGridBorderColors(gridColor);

                //Set active row on story grid
                uc.SetStoryActiveRowAppearance(backColorHighlightRow, foreColorHighlightRow);

                //Set headers on story grid
                uc.SetStoryHeaderAppearance(backColorTableHeaders, foreColorTableHeaders);

                //Set border caption on story grid
                uc.SetStoryCaptionAppearance(backColorTitleHeader, foreColorTitleHeader);
            }
        }

        /// <summary>
        /// Same bookkeeping as the plain AddStory overload. The five colour groups are applied
        /// after the story is docked and in front, and before the navigation events are raised.
        /// </summary>
        public void AddStory(String uniqueID, String story, DataTable dtKeywords, 
                Color backColorDefault, Color foreColorDefault, Color gridColor, 
                    Color backColorHighlightRow, Color foreColorHighlightRow, 
                        Color backColorTableHeaders, Color foreColorTableHeaders, Color backColorTitleHeader, Color foreColorTitleHeader)
        {
            StoryUserControl uc = new StoryUserControl(StoryType.Both);
            uc.UniqueID = uniqueID;
            uc.StoryText = story;
            uc.Keywords = dtKeywords;
            uc.OnControlCloseEvent += uc_OnControlCloseEvent;
            uc.OnSymbolChangedEvent += uc_OnSymbolChangedEvent;

            if (Controls.Count != 1)
                incrementTotalInfoForAllStories();

            activeIndex = Controls.Count;

            storyList.Add(activeIndex);

            Controls.Add(uc);

            uc.Index = activeIndex;
            uc.Total = activeIndex;
            uc.Dock = DockStyle.Fill;
            uc.StoryTextControl.ContextMenuStrip = this.ContextMenuStrip;

            uc.SearchString = searchString;

            uc.BringToFront();

            //Set story grid colors
            uc.SetStoryGridColors(backColorDefault, foreColorDefault);

            //Set story grid border colors
            uc.SetStoryGridBorderColors(gridColor);

            //Set active row on story grid
            uc.SetStoryActiveRowAppearance(backColorHighlightRow, foreColorHighlightRow);

            //Set headers on story grid
            uc.SetStoryHeaderAppearance(backColorTableHeaders, foreColorTableHeaders);

            //Set border caption on story grid
            uc.SetStoryCaptionAppearance(backColorTitleHeader, foreColorTitleHeader);

            // also handle story navigation here

            if (Controls.Count == 1 || Controls.Count == 2)
            {
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableBack));
            }
            else
            {
                fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.EnableBack));
            }

            fireOnStoryNavigationEvent(this, new StoryNavigationEventArgs(StoryNavigationType.DisableForward));
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // StoryManagerUserControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StoryManagerUserControl";
            this.Size = new System.Drawing.Size(452, 503);
            this.Load += new System.EventHandler(this.StoryManagerUserControl_Load);
            this.ResumeLayout(false);
        }
    }
}
