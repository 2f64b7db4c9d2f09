using MessagePack;

namespace RalvoLio.Models.DataClient
{
    /// <summary>
    /// What a batch of supplemental fields is keyed by: one symbol, the whole feed, or the logged-in
    /// user. Unknown is 0, so an unset dimension is ignored by the subscription manager.
    /// </summary>
    public enum SupplementalFieldDimensionType
    {
        SupplementalFieldDimensionType_Unknown = 0,
        SupplementalFieldDimensionType_Symbol = 1,
        SupplementalFieldDimensionType_Global = 2,
        SupplementalFieldDimensionType_UserSpecific = 3,
    }

    /// <summary>
    /// Kind of a numeric supplemental field. Unknown (0) fields are skipped. The global
    /// Six6SecondZPDisconnectMSec field sets the quotes connection's no-data disconnect interval.
    /// </summary>
    public enum SupplementalNumericFieldType
    {
        SupplementalNumericFieldType_Unknown = 0,
        SupplementalNumericFieldType_Six6SecondZPDisconnectMSec = 1,
    }

    /// <summary>
    /// Kind of a text supplemental field. Unknown (0) fields are skipped.
    /// </summary>
    public enum SupplementalStringFieldType
    {
        SupplementalStringFieldType_Unknown = 0,
    }

    /// <summary>
    /// One numeric supplemental field as the feed sends it (MessagePack, keyed by member name).
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SupplementalNumericFld
    {
        public SupplementalNumericFieldType FieldType { get; set; }
        public double Value { get; set; }
    }

    /// <summary>
    /// One text supplemental field as the feed sends it. ValueStr is never null, so a stored field
    /// can take a new text in place (existing.ValueStr.Value = received.ValueStr.Value).
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SupplementalStringFld
    {
        public SupplementalStringFieldType FieldType { get; set; }
        public SupplementalStringValue ValueStr { get; set; } = new SupplementalStringValue();
    }

    /// <summary>
    /// The text of a supplemental field; null reads as empty.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SupplementalStringValue
    {
        private string _value = string.Empty;

        public string Value
        {
            get => _value;
            set => _value = value ?? string.Empty;
        }
    }
}
