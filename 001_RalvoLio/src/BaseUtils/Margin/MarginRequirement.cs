using RalvoLio.Models.Accounts;

namespace BaseUtils.Margin
{
    /// <summary>
    /// The margin requirements of a symbol for an account, as the accounts service sends them
    /// (the fields of <see cref="MarginRequirementsDTO"/>).
    /// </summary>
    public class MarginRequirement : MarginRequirementsDTO
    {
    }
}
