using System;
using System.Collections;
using System.Data;

namespace lib.info
{
    /// <summary>The core system settings by key, as sent to the client with its settings.</summary>
    [Serializable]
    public class SystemFeature
    {
        private readonly IDictionary data;

        public SystemFeature(IDictionary a_data)
        {
            data = a_data;
        }

        public string getString(string a_key)
        {
            return (string)data[a_key];
        }
    }

    /// <summary>A report to print: which report, its layout class and its data.</summary>
    public class ReportParam
    {
        public string reportKey;
        public string reportClassName;
        public DataTable dataSource;
    }
}

namespace lib.info
{
    /// <summary>A request of the caller's own kind, passed through to a router.</summary>
    [System.Serializable]
    public class CustomRequest
    {
    }

    /// <summary>A router's answer to a CustomRequest.</summary>
    [System.Serializable]
    public class CustomReply
    {
    }
}
