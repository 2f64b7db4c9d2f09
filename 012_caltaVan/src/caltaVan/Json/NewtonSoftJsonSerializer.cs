/*
 * Adapts Newtonsoft.Json's JsonConvert to IJsonSerializer, serializing and deserializing with
 * default settings.
 */
using caltaVan.Json;

namespace caltaVan.Json;

public class NewtonSoftJsonSerializer : IJsonSerializer {
	/// <summary>
	/// Null options, like Indented false, yield compact single-line output.
	/// </summary>
	public string ToJson<T>(T entity, SerializeOptions? options = null) 
		=> options is { Indented: true }
			? Newtonsoft.Json.JsonConvert.SerializeObject(entity, Newtonsoft.Json.Formatting.Indented)
			: Newtonsoft.Json.JsonConvert.SerializeObject(entity);

	public T FromJson<T>(string json) 
		=> Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
}
