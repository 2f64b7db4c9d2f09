using RalvoLio.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Interfaces;

namespace MktDataProtocol.LegacyQuotesProtocol
{
    /// <summary>
    /// Where and how QuotesProtocol logs on: the data server (DataServerIp1 when set, else
    /// HostName) and its port, the user's password or security token, and the application that
    /// logs on. The second server is the fallback the windows offer.
    /// </summary>
    public class QuotesConfig : IConnectionConfig
    {
        public string HostName { get; set; } = string.Empty;
        public string FullHostName => string.IsNullOrWhiteSpace(DataServerIp1) ? HostName : DataServerIp1;
        public bool Debug { get; set; }
        public int Platform { get; set; }
        public string DataServerIp1 { get; set; } = string.Empty;
        public ushort DataServerPort1 { get; set; }
        public string DataServerIp2 { get; set; } = string.Empty;
        public ushort DataServerPort2 { get; set; }
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string SecurityToken { get; set; } = string.Empty;
        public bool UseCompression { get; set; }
        public byte Encryption => 0;
        public string ApplicationName { get; set; } = string.Empty;
        public string ApplicationVersion { get; set; } = string.Empty;
        public bool UseNewAuthentication { get; set; }
    }
}
