/*
 * Identifies a risk server branch by its server, firm and branch, and builds underscore-joined
 * keys from them: MakeKey("s", "f", "b") gives "s_f_b" and MakeServerFirmKey("s", "f") gives
 * "s_f".
 */
using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.DataClient.Types
{
    public class RiskServerBranch
    {
        public RiskServerBranch(string server, string firm, string branch)
        {
            Server = server;
            Firm = firm;
            Branch = branch;
        }

        /// <summary>
        /// A null part joins as empty, so (null, "f", "b") gives "_f_b".
        /// </summary>
        public static string MakeKey(string server, string firm, string branch) => server + "_" + firm + "_" + branch;
        public static string MakeServerFirmKey(string server, string firm) => server + "_" + firm;

        public string Key => MakeKey(Server, Firm, Branch);
        public string ServerFirmKey => MakeServerFirmKey(Server, Firm);
        public string Server { get; }
        public string Firm { get; }
        public string Branch { get; }

        public override int GetHashCode()
        {
            // The hash is the full key's string hash, so it changes with any of the three parts.
            return Key.GetHashCode();
        }
    }
}
