/*
 * Short-locate view callbacks; when omitted, Update's data type defaults to None and its payload
 * to null.
 */
namespace caltaVan.UI.ShortLocate
{
    public interface IShortLocateSync
    {
        void OnReconnected();
        void SetWindowText(string text);
        void Update(ClientUpdateType clientUpdateType, int dataIndex, UpdateDataType updateDataType = UpdateDataType.None, object data = null);
    }
}
