/*
 * Newtonsoft converter that stores a ScannerPage as a bare JSON number and reads it back from a
 * numeric or string token.
 */
using Newtonsoft.Json;

namespace caltaVan.UI.Scanner.Service;

[Obsolete]
public class ScannerPageJsonConverter : JsonConverter<ScannerPage>
{
    public override void WriteJson(JsonWriter writer, ScannerPage value, JsonSerializer serializer)
    {
        writer.WriteValue(value.Page);
    }

    public override ScannerPage ReadJson(JsonReader reader,
                                         Type objectType,
                                         ScannerPage existingValue,
                                         bool hasExistingValue,
                                         JsonSerializer serializer)
    {
        // For example, 3 or "3" both read as page 3. A null or non-numeric token gives
        // ScannerPage.Empty, which is page 0.
        return int.TryParse(reader.Value?.ToString() ?? string.Empty, out var value) ? new(value) : ScannerPage.Empty;
    }
}
