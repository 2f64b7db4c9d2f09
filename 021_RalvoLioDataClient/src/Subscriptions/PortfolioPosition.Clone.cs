/*
 * Produces a copy of a portfolio position that shares its fields and multi-leg definition with the
 * original but gets its own list of legs, filled by each leg's Clone.
 */
using System;
using System.Collections.Generic;
using RalvoLio.DataClient.Portfolio.Interfaces;
using System.Linq;
using System.Text.Json.Serialization;
using RalvoLio.FixAPI.SubscriptionTypes;
using BaseUtils.MultiLeg_Definition_Utils;
using BaseUtils.MultiLeg_Strategy_Utils;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
using static BaseUtils.MultiLeg.MlegDefinitionOSI;
using Newtonsoft.Json;

namespace RalvoLio.DataClient.Subscriptions
{
    public partial class PortfolioPosition : PortfolioPositionLeg, IPortfolioPosition
    {
        public IPortfolioPosition Clone() {
            var clone = (PortfolioPosition) MemberwiseClone();
            clone._mLegDefinition = _mLegDefinition;
            // When Legs is null or empty, the clone keeps the reference left by the shallow copy,
            // so both positions share that same list object.
            if (Legs?.Count > 0) {
                clone.Legs = new List<IPortfolioPositionLeg>(Legs.Count);
                clone.Legs.AddRange(Legs.Select(l => l.Clone()));
            }
            return clone;
        }
    }
}
