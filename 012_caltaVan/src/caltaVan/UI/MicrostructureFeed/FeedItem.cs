/*
 * Wraps one MicrostructureFeedEvent and its message text as a bindable row. The constructor
 * computes every display value once: local time text, a side colour, the icon markup and cached
 * image, and an intention arrow with its colour. Only IsHighlighted can change afterwards, and it
 * raises PropertyChanged so a view can flash the row.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace caltaVan.UI.MicrostructureFeed
{
    // UI row representing a single microstructure event.
    public sealed class FeedItem : INotifyPropertyChanged
    {
        private bool _isHighlighted;

        // pre-frozen brushes
        private static readonly SolidColorBrush BidBrush     = Freeze(new SolidColorBrush(Color.FromRgb(51, 199, 85)));
        private static readonly SolidColorBrush AskBrush     = Freeze(new SolidColorBrush(Color.FromRgb(224, 90, 62)));
        private static readonly SolidColorBrush NeutralBrush = Freeze(new SolidColorBrush(Color.FromRgb(255, 215, 0)));

        /// <summary>
        /// Freezes the brush and returns the same brush, so the static initializers can freeze
        /// inline. Frozen brushes can be shared by every row and read from any thread.
        /// </summary>
        private static SolidColorBrush Freeze(SolidColorBrush b) { b.Freeze(); return b; }

        public DateTime Timestamp { get; }
        public string TimeText { get; }
        public string Message { get; }
        public FeedEventType EventType { get; }
        public BookSide Side { get; }
        public Brush SideBrush { get; }
        public string IconSvg { get; }
        public ImageSource IconImage { get; }
        public IntentionDirection Intention { get; }
        public string IntentionText { get; }
        public Brush IntentionBrush { get; }

        public FeedItem(MicrostructureFeedEvent evt, string message)
        {
            // Converted to local time before formatting, so TimeText shows 24-hour local clock
            // time. For example, a UTC timestamp of 14:05:09 reads 16:05:09 in a UTC+2 zone.
            Timestamp = evt.Timestamp.ToLocalTime();
            TimeText = Timestamp.ToString("HH:mm:ss");
            Message = message;
            EventType = evt.Type;
            Side = evt.Side;

            // Bid maps to the bid brush, Ask to the ask brush, and any other side value to the
            // neutral brush.
            SideBrush = evt.Side == BookSide.Bid
                ? BidBrush
                : evt.Side == BookSide.Ask
                    ? AskBrush
                    : NeutralBrush;

            IconSvg = FeedEventIcons.GetSvg(evt.Type);
            // Rows of the same event type share one cached image instance from FeedEventIcons.
            IconImage = FeedEventIcons.GetDrawingImage(evt.Type);

            // The arrow reuses the side brushes: Bullish gets the bid colour, Bearish the ask
            // colour, and anything else gets a dash in the neutral colour.
            Intention = IntentionDirectionClassifier.Classify(evt);
            (IntentionText, IntentionBrush) = Intention switch
            {
                IntentionDirection.Bullish => ("↑", BidBrush),
                IntentionDirection.Bearish => ("↓", AskBrush),
                _                          => ("–", NeutralBrush)
            };
        }

        // bound flash flag
        public bool IsHighlighted
        {
            get => _isHighlighted;
            set
            {
                // Skips both the store and the notification when the value is unchanged, so
                // repeated sets don't re-trigger bindings.
                if (_isHighlighted == value) return;
                _isHighlighted = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
