/*
 * Newtonsoft converter that stores a ScannerField as a bare JSON string in camel case, for example
 * "Industry" is written as "industry". It reads it back from any scalar token.
 */
using Newtonsoft.Json;

namespace caltaVan.UI.Scanner.Service;

[Obsolete]
public class ScannerFieldJsonConverter : JsonConverter<ScannerField>
{
    public override void WriteJson(JsonWriter writer, ScannerField value, JsonSerializer serializer) => writer.WriteValue(value.ToCamelCase());

    public override ScannerField ReadJson(JsonReader reader,
                                          Type objectType,
                                          ScannerField existingValue,
                                          bool hasExistingValue,
                                          JsonSerializer serializer)
    {
        // A null token yields ScannerField.Empty. Any other value is used through ToString()
        // exactly as read, with no change of casing.
        return reader.Value is { } value ? new ScannerField(value.ToString()) : ScannerField.Empty;
    }
}
