namespace RalvoLio.DataClient
{
    /// <summary>
    /// The program's service provider, set once the host is built, for code that is not created
    /// by the container.
    /// </summary>
    public static class ServicesProvider
    {
        public static IServiceProvider Services { get; set; }
    }
}
