namespace caltaVan.Json;

/// <summary>Turns objects into JSON text and back.</summary>
public interface IJsonSerializer
{
    string ToJson<T>(T entity, SerializeOptions? options = null);

    T FromJson<T>(string json);
}
