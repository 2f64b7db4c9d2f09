/*
 * Holds account opening codes: creation request states, form types, document type labels and
 * document download states. Unlike the const holders elsewhere, these are static string fields in
 * static classes, read at run time and open to assignment by any code.
 */
namespace obmeno.info
{
    public static class BOSCreateAccStatus
    {
        public static string PENDING_CONFIRM = "PENDING_CONFIRM";
        public static string CONFIRMED = "CONFIRMED";
        public static string UPLOADED_TO_BOS = "UPLOADED_TO_BOS";
    }

    public static class CreateAccFormType
    {
        public static string TALLY = "TALLY";
    }

    /// <summary>
    /// Several labels differ from their names: ID_FRONT is ID, ACC_OPEN_FORM is ACC_OPEN_AGM, and
    /// AML_REPORT's text contains a space.
    /// </summary>
    public static class BOSCreateAccDocumentType
    {
        public static string ID_FRONT = "ID";
        public static string ID_BACK = "ID2";
        public static string SIGNATURE = "CLIENTSIGNATURE";
        public static string ADDRESS_PROVE = "HOMEADDRESS";
        public static string ACC_OPEN_FORM = "ACC_OPEN_AGM";
        public static string AML_REPORT = "AML REPORT";
        public static string BANK_CERTIFICATE = "BANKCERTIFICATE";
        public static string SECOND_BANK_CERTIFICATE = "BANKCERTIFICATE2";
        public static string OTHERS = "OTHERS";
    }

    public static class TallyFormType
    {
        public static string ACC_OPEN = "ACC_OPEN";
    }

    public static class BOSCreateAccDocumentStatus
    {
        public static string READY_TO_DOWNLOAD = "READY_TO_DOWNLOAD";
        public static string DOWNLOADED = "DOWNLOADED";
    }
}
