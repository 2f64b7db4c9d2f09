/*
 * Flat record of an alarm's stored fields. It is the JSON shape of persisted alarms and converts
 * to and from AlarmSetupEntity.
 */
using System;
using caltaVan.Model;

namespace caltaVan.Services.Alarms
{
    public sealed record AlarmDto(
        Guid Id,
        string Symbol,
        string Source,
        AlarmCondition Condition,
        decimal AlarmPrice,
        bool Active,
        bool ShowPopup)
    {
        public static AlarmDto FromEntity(AlarmSetupEntity alarm) =>
            new(alarm.Id, alarm.ActualSymbol, alarm.Source, alarm.Condition, alarm.AlarmPrice, alarm.Active, alarm.ShowPopup);

        /// <summary>
        /// ShowPopup is set in the initializer because it is not among the entity constructor's
        /// arguments.
        /// </summary>
        public AlarmSetupEntity ToEntity() =>
            new(Id, Symbol, Source, Active, AlarmPrice, Condition)
            {
                ShowPopup = ShowPopup
            };
    }
}
