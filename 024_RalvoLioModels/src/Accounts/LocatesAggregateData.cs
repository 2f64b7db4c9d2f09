/*
 * Bundles locate availability records and short list entries; each list stays null until assigned.
 */
using System.Collections.Generic;
using RalvoLio.Models.Accounts.Types;

namespace RalvoLio.Models.Accounts;

public class LocatesAggregateData
{
    public List<LocatesAvailabilityDTO> LocatesAvailability { get; set; }
    public List<LocatesShortList> LocatesShortList { get; set; }
}
