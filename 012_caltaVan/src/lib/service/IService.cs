namespace lib.service
{
    /// <summary>A service object that the repository hands out by name.</summary>
    public interface IService
    {
        void connectServerService();
    }
}
