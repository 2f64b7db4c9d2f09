namespace BaseUtils.MultiLeg
{
    /// <summary>
    /// The accounts service's answer to "get or create" of a multi-leg definition: the id of the
    /// definition found or made.
    /// </summary>
    public class MlegGetOrCreateResult
    {
        public long MlegID { get; set; }
    }
}
