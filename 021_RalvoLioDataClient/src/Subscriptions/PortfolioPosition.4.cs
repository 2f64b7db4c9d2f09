#region Using Directives

using System.Diagnostics;
using RalvoLio.DataClient.Portfolio.Interfaces;

#endregion

namespace RalvoLio.DataClient.Subscriptions;

[DebuggerDisplay("PortfolioPosition: {Symbol} {Shares} in: {SharesIn} out: {SharesOut}")]
public partial class PortfolioPosition : PortfolioPositionLeg, IPortfolioPosition
{
}
