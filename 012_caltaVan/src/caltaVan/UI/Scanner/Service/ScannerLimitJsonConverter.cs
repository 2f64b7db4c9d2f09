/*
 * Newtonsoft converter that stores a ScannerLimit as a bare JSON number instead of an object with
 * a Limit property.
 */
using Newtonsoft.Json;

namespace caltaVan.UI.Scanner.Service;

[Obsolete]
public class ScannerLimitJsonConverter : JsonConverter<ScannerLimit>
{
    public override void WriteJson(JsonWriter writer, ScannerLimit value, JsonSerializer serializer)
    {
        writer.WriteValue(value.Limit);
    }

    public override ScannerLimit ReadJson(JsonReader reader,
                                          Type                        objectType,
                                          ScannerLimit                existingValue,
                                          bool                        hasExistingValue,
                                          JsonSerializer              serializer)
    {
        // Reading goes through the token's string form, so both 25 and "25" give a limit of 25. A
        // null, non-numeric or out-of-range token falls back to ScannerLimit.Empty, which is 0,
        // not to Default.
        return int.TryParse(reader.Value?.ToString() ?? string.Empty, out var value) ? new(value) : ScannerLimit.Empty;
    }
}
