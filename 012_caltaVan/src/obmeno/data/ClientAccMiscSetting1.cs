/*
 * Parses the misc_setting1 JSON column of a client account row into auto-invest settings for the
 * base currency and for USD, plus an os_call flag.
 */
using lib.util ;
using lib.util.extensions ;
using Newtonsoft.Json;
using System.Data;

namespace obmeno.data
{
    /// <summary> class for seriailizing/deserializing clacc misc setting 1 json (cacc_map) </summary>
    public class ClientAccMiscSetting1
    {
        public decimal auto_invest_keep_bal ;
        public decimal auto_invest_keep_bal_usd;
        public string auto_invest ;
        public string auto_invest_usd;
        public System.DateTime ? auto_invest_start_time ;
        public System.DateTime ? auto_invest_start_time_usd;
        public bool os_call;

        public static ClientAccMiscSetting1 create( DataRow cacc_row )
        {
            string misc_setting1 = cacc_row["misc_setting1"].ToString();
            // When parsing returns null, a fresh instance is used instead: decimals are zero,
            // strings and start times are null, and os_call is false.
            return misc_setting1.fromJson<ClientAccMiscSetting1>(DefaultValueHandling.Ignore) ?? new ClientAccMiscSetting1();
        }
    }
}
