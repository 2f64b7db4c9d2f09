namespace caltaVan.Model
{
    /// <summary>
    /// How the last price is compared with an alarm's price; Below and AtOrBelow are low-side
    /// conditions like Less and LessOrEqual.
    /// </summary>
    public enum AlarmCondition
    {
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        Below,
        AtOrBelow,
    }

    /// <summary>Which side of the alarm price was hit.</summary>
    public enum AlarmTriggerType
    {
        High,
        Low,
    }

    /// <summary>The price that fired an alarm and the side it fired on.</summary>
    public sealed record AlarmResult(decimal TriggerPrice, AlarmTriggerType AlarmType);
}
