namespace BaseUtils.MultiLeg
{
    /// <summary>
    /// The accounts service's answer to "get or create" of a multi-leg definition
    /// (AccountApi.MlegGetOrCreate). No caller reads a field of it yet.
    /// </summary>
    public class MlegGetOrCreateResult
    {
    }
}
