/*
 * Holds a customer id, account and track id as one read-only key. Equality and hashing both use
 * the comma-joined Tracker string, so items with the same three parts match as keys in
 * dictionaries and sets.
 */
using System;


namespace RalvoLio.Logging.Viewer.Items {
    public class TrackerItem {
        public TrackerItem(string custId, string account, string trackId) {
            CustomerId = custId;
            Account = account;
            TrackId = trackId;
            // Null parts join as empty text, so (null, null, null) gives ",,", the same key as
            // ("", "", ""), though only the first is Empty.
            Tracker = CustomerId + "," + Account + "," + TrackId;
        }

        public override int GetHashCode() {
            return Tracker.GetHashCode();
        }

        public bool Empty {
            get { return CustomerId == null && Account == null && TrackId == null; }
        }

        public override bool Equals(object obj) {
            TrackerItem item = obj as TrackerItem;
            if (item != null) {
                return Tracker.Equals(item.Tracker);
            }

            // A non-TrackerItem argument falls back to reference equality, which gives false here.
            return base.Equals(obj);
        }

        public string Tracker { get; }
        public string CustomerId { get; }
        public string Account { get; }
        public string TrackId { get; }
    }
}
