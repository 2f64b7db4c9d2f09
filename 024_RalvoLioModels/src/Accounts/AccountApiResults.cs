namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// Margin requirements of one symbol for one account (api/accounts/marginrequirements), the
    /// same fields as MarginRequirementsDTO.
    /// </summary>
    public class MarginRequirement : MarginRequirementsDTO
    {
    }

    /// <summary>
    /// Answer of api/multileg/getorcreate: the id of the stored (found or new) multi-leg definition.
    /// </summary>
    public class MlegGetOrCreateResult
    {
        public long MlegId { get; set; }
    }
}
