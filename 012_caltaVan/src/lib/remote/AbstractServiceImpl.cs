namespace lib.remote
{
    /// <summary>
    /// The server side of a remote service: it finds the secure service it forwards the packed
    /// calls to, by name.
    /// </summary>
    public abstract class AbstractServiceImpl
    {
        public abstract void setSecureServiceImpl(string a_service_name);
    }
}
