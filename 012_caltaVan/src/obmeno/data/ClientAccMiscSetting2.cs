/*
 * Parses the misc_setting2 JSON column of a client account row into a list of beneficial owners.
 * Each owner has an identity document type, code and country, and names in several forms.
 */
using lib.util ;
using lib.util.extensions ;
using Newtonsoft.Json;
using System.Data;
using System.Collections.Generic;

namespace obmeno.data
{
    /// <summary> class for seriailizing/deserializing clacc misc setting 2 json (cacc_map) </summary>
    public class ClientAccMiscSetting2
    {

        public class BeneficialOwner
        {
            public string id_type ;
            public string id_code ;
            public string id_country ;
            public string name ;
            public string eng_name ;
            public string big5_name ;
            public string gb_name ;
        }

        /// <summary>
        /// Stays null when the JSON has no beneficial_owners entry or when the empty fallback
        /// instance is returned, so check it before iterating.
        /// </summary>
        public List<BeneficialOwner> beneficial_owners ;

        public static ClientAccMiscSetting2 create( DataRow cacc_row )
        {
            string misc_setting2 = cacc_row["misc_setting2"].ToString() ;
            return misc_setting2.fromJson<ClientAccMiscSetting2>(DefaultValueHandling.Ignore) ?? new ClientAccMiscSetting2();
        }
    }
}
