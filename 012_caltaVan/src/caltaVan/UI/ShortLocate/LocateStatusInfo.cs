/*
 * Tracks a view type together with a cancelling flag and the local time of day that flag was last
 * set. Assigning a view type, including in the constructor, clears both the flag and its time.
 * Value starts at 100.
 */
using System;

namespace caltaVan.UI.ShortLocate
{
    public class LocateStatusInfo
    {
        public int Value { get; set; } = 100;
        LocateViewType _ViewType;
        public TimeSpan LastCancelTime { get; private set; } = TimeSpan.Zero;
        public LocateStatusInfo(LocateViewType viewType)
        {
            this.ViewType = viewType;
        }
        #region Public Properties
        public LocateViewType ViewType
        {
            get
            {
                return _ViewType;
            }
            set
            {
                this._ViewType = value;
                Cancelling = false;
                LastCancelTime = TimeSpan.Zero;
            }
        }
        bool _Cancelling;
        public bool Cancelling
        {
            get
            {
                return _Cancelling;
            }
            set
            {
                _Cancelling = value;
                // Sets the time of day when true and TimeSpan.Zero when false, so a zero
                // LastCancelTime means the flag is not set.
                LastCancelTime = _Cancelling ? DateTime.Now.TimeOfDay : TimeSpan.Zero;
            }
        }
        #endregion
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
