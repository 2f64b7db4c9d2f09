/*
 * Settings for reaching the data servers: two address and port pairs, login credentials or a
 * security token, compression, and the application's name and version; FullHostName and Encryption
 * are get-only.
 */
namespace RalvoLio.Models.DataClient.Interfaces
{
    public interface IConnectionConfig
    {
        string HostName { get; set; }
        string FullHostName { get; }
        bool Debug { get; set; }
        int Platform { get; set; }
        string DataServerIp1 { get; set; }
        /// <summary>
        /// Ports are ushort, so each lies in 0 to 65535.
        /// </summary>
        ushort DataServerPort1 { get; set; }
        string DataServerIp2 { get; set; }
        ushort DataServerPort2 { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string SecurityToken { get; set; }
        bool UseCompression { get; set; }
        byte Encryption { get; }
        string ApplicationName { get; set; }
        string ApplicationVersion { get; set; }
        bool UseNewAuthentication { get; set; }
    }
}
