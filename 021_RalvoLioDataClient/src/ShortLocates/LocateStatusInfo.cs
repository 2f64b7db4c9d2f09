using System;
using RalvoLio.Models.Locates.Enums;

namespace RalvoLio.DataClient.ShortLocates
{
    /// <summary>
    /// The action state of one locate row: what the row's action shows, the share count it acts
    /// on (at least one round lot), and whether a cancel of it was sent. Assigning ViewType clears
    /// the cancel state.
    /// </summary>
    public class LocateStatusInfo
    {
        public LocateStatusInfo(LocateViewType viewType)
        {
            ViewType = viewType;
        }

        public int Value { get; set; } = 100;

        private LocateViewType _viewType;
        public LocateViewType ViewType
        {
            get => _viewType;
            set
            {
                _viewType = value;
                Cancelling = false;
            }
        }

        private bool _cancelling;
        public bool Cancelling
        {
            get => _cancelling;
            set
            {
                _cancelling = value;
                // Holds the local time of day, not a full date. Zero means not cancelling.
                LastCancelTime = _cancelling ? DateTime.Now.TimeOfDay : TimeSpan.Zero;
            }
        }

        public TimeSpan LastCancelTime { get; private set; } = TimeSpan.Zero;

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
