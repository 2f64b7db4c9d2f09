using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.Model
{
    /// <summary>
    /// One price alarm: fires once on its symbol, when the last price meets its condition against AlarmPrice
    /// while it is active. Each property raises PropertyChanged, so the alarm list and the grid
    /// see every change.
    /// </summary>
    public sealed class AlarmSetupEntity : ObservableObject
    {
        private string _symbol;
        private AlarmCondition _condition;
        private decimal _alarmPrice;
        private bool _active;
        private bool _showPopup;
        private bool _triggered;
        private decimal? _triggeredPrice;
        private decimal? _last;
        private decimal? _dayHigh;
        private decimal? _dayLow;
        private DateTime? _triggeredTime;

        public AlarmSetupEntity(Guid id, string symbol, string source, bool active, decimal alarmPrice, AlarmCondition condition)
        {
            Id = id;
            _symbol = symbol;
            Source = source;
            _active = active;
            _alarmPrice = alarmPrice;
            _condition = condition;
        }

        public Guid Id { get; }
        public string Source { get; }

        /// <summary>An alarm moved to another symbol starts afresh on it, untriggered and without the old symbol's quote, as a new alarm would.</summary>
        public string Symbol
        {
            get => _symbol;
            set
            {
                if (SetProperty(ref _symbol, value))
                {
                    Triggered = false;
                    Last = DayHigh = DayLow = null;
                }
            }
        }

        /// <summary>The symbol quotes are matched by: the entered symbol, trimmed.</summary>
        public string ActualSymbol => _symbol?.Trim();

        public AlarmCondition Condition { get => _condition; set => SetProperty(ref _condition, value); }
        public decimal AlarmPrice { get => _alarmPrice; set => SetProperty(ref _alarmPrice, value); }
        /// <summary>Arming an alarm again (Active, Activate All) starts it afresh, untriggered, so it can fire once more.</summary>
        public bool Active
        {
            get => _active;
            set
            {
                if (SetProperty(ref _active, value) && value)
                    Triggered = false;
            }
        }
        public bool ShowPopup { get => _showPopup; set => SetProperty(ref _showPopup, value); }
        public bool Triggered { get => _triggered; private set => SetProperty(ref _triggered, value); }
        public decimal? TriggeredPrice { get => _triggeredPrice; private set => SetProperty(ref _triggeredPrice, value); }
        public decimal? Last { get => _last; private set => SetProperty(ref _last, value); }
        public decimal? DayHigh { get => _dayHigh; private set => SetProperty(ref _dayHigh, value); }
        public decimal? DayLow { get => _dayLow; private set => SetProperty(ref _dayLow, value); }
        public DateTime? TriggeredTime { get => _triggeredTime; private set => SetProperty(ref _triggeredTime, value); }

        /// <summary>Less, LessOrEqual, Below and AtOrBelow watch the low side.</summary>
        public bool IsLowSide => Condition is AlarmCondition.Less or AlarmCondition.LessOrEqual or AlarmCondition.Below or AlarmCondition.AtOrBelow;

        /// <summary>
        /// Takes a quote; returns the result when this quote fires the alarm, else null. An alarm
        /// already triggered does not fire again until it is armed anew.
        /// </summary>
        public AlarmResult Update(decimal last, decimal? dayHigh, decimal? dayLow)
        {
            Last = last;
            DayHigh = dayHigh ?? DayHigh;
            DayLow = dayLow ?? DayLow;
            if (!Active || Triggered || last <= 0 || AlarmPrice <= 0)
                return null;

            bool hit = Condition switch
            {
                AlarmCondition.Greater => last > AlarmPrice,
                AlarmCondition.GreaterOrEqual => last >= AlarmPrice,
                AlarmCondition.Less or AlarmCondition.Below => last < AlarmPrice,
                _ => last <= AlarmPrice,
            };
            if (!hit)
                return null;

            TriggeredPrice = last;
            TriggeredTime = DateTime.Now;
            Triggered = true;
            return new AlarmResult(last, IsLowSide ? AlarmTriggerType.Low : AlarmTriggerType.High);
        }
    }
}
