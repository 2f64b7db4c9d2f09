namespace caltaVan.Model
{
    /// <summary>
    /// The filters a top ten list can carry. Each editor of the top ten preferences edits slot
    /// (value - 1) of a list's Filters, so the values from 1 follow the order of those slots;
    /// None has no editor.
    /// </summary>
    public enum TopListFilterType
    {
        None = 0,
        VolumeLessThan = 1,
        VolumeGreaterThan = 2,
        ChangeLessThan = 3,
        ChangeGreaterThan = 4,
        AbsChangeLessThan = 5,
        AbsChangeGreaterThan = 6,
        ChangePctLessThan = 7,
        ChangePctGreaterThan = 8,
        AbsChangePctLessThan = 9,
        AbsChangePctGreaterThan = 10,
        LastLessThan = 11,
        LastGreaterThan = 12,
    }

    /// <summary>
    /// One filter of a top ten list: its type and its bound, null when the filter is not set.
    /// A value type, so the preferences edit a list's slot in place.
    /// </summary>
    public struct TopTenFilterCondition
    {
        public TopTenFilterCondition(TopListFilterType filterType, double? value)
        {
            FilterType = filterType;
            Value = value;
        }

        public TopListFilterType FilterType { get; set; }
        public double? Value { get; set; }
    }

    /// <summary>
    /// A top ten list as the top ten window offers it: the text shown, the list's name and its
    /// filters.
    /// </summary>
    public class TopTenListItem
    {
        public TopTenListItem(string text, string listName, TopTenFilterCondition[] filters)
        {
            Text = text;
            ListName = listName;
            Filters = filters;
        }

        public string Text { get; }
        public string ListName { get; }
        public TopTenFilterCondition[] Filters { get; }
    }
}
