namespace BaseUtils.RestHelpers
{
    /// <summary>
    /// The path of a REST call under the service's base address; a string converts to it.
    /// </summary>
    public readonly record struct Endpoint(string Path)
    {
        public static implicit operator Endpoint(string path) => new Endpoint(path);

        public override string ToString() => Path;
    }

    /// <summary>
    /// A query parameter of a REST call. A list value gives the name once per item.
    /// </summary>
    public record Parameter(string Name, object Value);

    /// <summary>
    /// An object sent as the JSON body of a REST call (a string is sent as it is).
    /// </summary>
    public record JsonBody(object Body);
}
