/*
 * Grid row that wraps one alarm entity and exposes its fields as columns described by
 * ColumnDefinition attributes. Getters read straight from the entity, and setters write through
 * with guards: Active refuses to switch on while the row is invalid, AlarmPrice cannot go
 * negative, and Symbol edits are handed to a SymbolEdited subscriber instead of being stored.
 * Entity change notifications are re-raised under the same names, along with the derived State,
 * error and validity flags. The subscription made in the constructor lasts until Dispose.
 */
using System;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core.Columns;
using caltaVan.Model;

namespace caltaVan.UI.Alarms
{
    /// <summary>
    /// Grid row adapter for <see cref="AlarmSetupEntity"/>. Exposes each alarm property as a
    /// column. The underlying alarm emits <c>PropertyChanged</c> per property, so the
    /// grid stays in sync without any merge/clone workaround.
    /// </summary>
    [ColumnGroup("Alarm")]
    public sealed class AlarmDataRow : ObservableObject, IDisposable
    {
        /// <summary>
        /// A null alarm throws. The handler added here lets the entity's event keep a reference to
        /// this row until Dispose removes it.
        /// </summary>
        public AlarmDataRow(AlarmSetupEntity alarm)
        {
            Alarm = alarm ?? throw new ArgumentNullException(nameof(alarm));
            Alarm.PropertyChanged += OnAlarmPropertyChanged;
        }

        public AlarmSetupEntity Alarm { get; }

        [ColumnDefinition("Active", Width = 50, Alignment = ColumnContentAlignment.Center,
            HeaderButtonVisibility = HeaderButtonVisibility.Hidden)]
        public bool Active
        {
            get => Alarm.Active;
            set
            {
                // Switching an invalid row on is refused. Raising Active anyway makes the grid
                // re-read the unchanged value, so the checkbox flips back. Switching off always
                // goes through.
                if (value && !IsValid)
                {
                    OnPropertyChanged(nameof(Active));
                    return;
                }

                Alarm.Active = value;
            }
        }

        [ColumnDefinition("Triggered", Width = 60, Alignment = ColumnContentAlignment.Center,
            HeaderButtonVisibility = HeaderButtonVisibility.Hidden)]
        public bool Triggered => Alarm.Triggered;

        [ColumnDefinition("Symbol", Width = 90, ColumnType = ColumnType.Symbol,
            FixedPosition = FixedPosition.Left, Alignment = ColumnContentAlignment.Left)]
        public string Symbol
        {
            get => Alarm.Symbol;
            set
            {
                // The handler is copied to a local so it cannot become null between the check and
                // the call.
                var handler = SymbolEdited;
                if (handler is null)
                {
                    // With no listener the edit is dropped, and raising Symbol puts the stored
                    // value back into the cell.
                    OnPropertyChanged(nameof(Symbol));
                    return;
                }

                // The entity is not changed here; the listener receives the text, with null passed
                // on as an empty string.
                handler(this, value ?? string.Empty);
            }
        }

        /// <summary>Fires when the user edits the Symbol field — provides the raw requested value.</summary>
        public event EventHandler<string>? SymbolEdited;

        [ColumnDefinition("Condition", Width = 70, ColumnType = ColumnType.Enum,
            Alignment = ColumnContentAlignment.Center)]
        public AlarmCondition Condition
        {
            get => Alarm.Condition;
            set => Alarm.Condition = value;
        }

        /// <summary>
        /// The third format section makes zero show as an empty cell, while 1234.5 shows as
        /// 1,234.500.
        /// </summary>
        [ColumnDefinition("Alarm Price", Width = 90, ColumnType = ColumnType.Number,
            Alignment = ColumnContentAlignment.Right,
            Format = "#,##0.000;-#,##0.000;''")]
        public decimal AlarmPrice
        {
            get => Alarm.AlarmPrice;
            // A negative entry such as -5 is stored as 0, which still counts as a price error.
            set => Alarm.AlarmPrice = Math.Max(0, value);
        }

        [ColumnDefinition("Pop-up", Width = 55, Alignment = ColumnContentAlignment.Center,
            HeaderButtonVisibility = HeaderButtonVisibility.Hidden)]
        public bool ShowPopup
        {
            get => Alarm.ShowPopup;
            set => Alarm.ShowPopup = value;
        }

        [ColumnDefinition("Triggered Price", Width = 90, ColumnType = ColumnType.Number,
            Alignment = ColumnContentAlignment.Right,
            Format = "#,##0.000;-#,##0.000;''")]
        public decimal? TriggeredPrice => Alarm.TriggeredPrice;

        [ColumnDefinition("Last", Width = 80, ColumnType = ColumnType.Number,
            Alignment = ColumnContentAlignment.Right,
            Format = "#,##0.000;-#,##0.000;''")]
        public decimal? Last => Alarm.Last;

        [ColumnDefinition("Day High", Width = 80, ColumnType = ColumnType.Number,
            Alignment = ColumnContentAlignment.Right,
            Format = "#,##0.000;-#,##0.000;''")]
        public decimal? DayHigh => Alarm.DayHigh;

        [ColumnDefinition("Day Low", Width = 80, ColumnType = ColumnType.Number,
            Alignment = ColumnContentAlignment.Right,
            Format = "#,##0.000;-#,##0.000;''")]
        public decimal? DayLow => Alarm.DayLow;

        [ColumnDefinition("Triggered Time", Width = 90,
            Alignment = ColumnContentAlignment.Right,
            Format = "HH:mm:ss")]
        public DateTime? TriggeredTime => Alarm.TriggeredTime;

        /// <summary>
        /// For example, a blank actual symbol or a price of 0 makes the row invalid, and that
        /// blocks activation.
        /// </summary>
        public bool IsValid => !string.IsNullOrWhiteSpace(Alarm.ActualSymbol) && Alarm.AlarmPrice > 0;

        public AlarmRowState State
        {
            get
            {
                // A triggered alarm reports which side fired whatever its Active flag: Less,
                // LessOrEqual, Below and AtOrBelow count as low, every other condition as high.
                if (Alarm.Triggered)
                    return Alarm.IsLowSide
                        ? AlarmRowState.TriggeredLow
                        : AlarmRowState.TriggeredHigh;

                // Only an untriggered alarm is reported from its Active flag.
                return Alarm.Active ? AlarmRowState.Active : AlarmRowState.Inactive;
            }
        }

        public string StateName => State.ToString();

        public bool HasSymbolError => string.IsNullOrWhiteSpace(Alarm.ActualSymbol);
        public bool HasPriceError => Alarm.AlarmPrice <= 0;

        /// <summary>
        /// Lets the owner refresh the Symbol cell after it has handled SymbolEdited, because the
        /// setter raises nothing on that path.
        /// </summary>
        public void NotifySymbolChanged() => OnPropertyChanged(nameof(Symbol));

        /// <summary>
        /// Unhooks from the entity. Rows that are dropped without this keep getting the entity's
        /// notifications.
        /// </summary>
        public void Dispose() => Alarm.PropertyChanged -= OnAlarmPropertyChanged;

        private void OnAlarmPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Every entity property name is forwarded as-is, so the row properties with matching
            // names, such as Last or DayHigh, refresh without listing them.
            OnPropertyChanged(e.PropertyName);

            // Derived values have no entity event of their own, so they are raised here from the
            // fields they read.
            switch (e.PropertyName)
            {
                case nameof(AlarmSetupEntity.Active):
                case nameof(AlarmSetupEntity.Triggered):
                case nameof(AlarmSetupEntity.Condition):
                    OnPropertyChanged(nameof(State));
                    OnPropertyChanged(nameof(StateName));
                    break;
                case nameof(AlarmSetupEntity.Symbol):
                    OnPropertyChanged(nameof(HasSymbolError));
                    OnPropertyChanged(nameof(IsValid));
                    break;
                case nameof(AlarmSetupEntity.AlarmPrice):
                    OnPropertyChanged(nameof(HasPriceError));
                    OnPropertyChanged(nameof(IsValid));
                    break;
            }
        }
    }
}
