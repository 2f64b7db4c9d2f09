/*
 * Reads the bos_json_remark column of a client account row as JSON into an object that exposes
 * open_form_id.
 */
using lib.util ;
using lib.util.extensions ;
using Newtonsoft.Json;
using System.Data;

namespace obmeno.data
{
    /// <summary> class for seriailizing/deserializing clacc bos json remark json (cacc_map) </summary>
    public class ClientAccBosJsonRemark
    {
        public string open_form_id ;

        public static ClientAccBosJsonRemark create( DataRow cacc_row )
        {
            string client_acc_bos_json_remark = cacc_row["bos_json_remark"].ToString() ;
            // A null parse result becomes an empty instance, so callers get an object rather than
            // null.
            return client_acc_bos_json_remark.fromJson<ClientAccBosJsonRemark>(DefaultValueHandling.Ignore) ?? new ClientAccBosJsonRemark();
        }
    }
}
