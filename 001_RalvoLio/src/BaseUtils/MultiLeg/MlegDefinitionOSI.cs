using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace BaseUtils.MultiLeg
{
    /// <summary>
    /// A multi-leg definition as the account service keeps it: its id, strategy, display name and
    /// legs, each leg an OSI symbol with its signed ratio (negative for a sold leg).
    /// </summary>
    public class MlegDefinitionOSI
    {
        public long MlegID { get; set; }
        public PairType PairType { get; set; }
        public string DisplayName { get; set; }
        public List<MlegLeg> Legs { get; set; } = new List<MlegLeg>();

        [JsonIgnore]
        public int LegCount => Legs?.Count ?? 0;

        /// <summary>
        /// What identifies the definition to the service when it is looked up or created: the
        /// strategy and its legs, without the id and name the service gives it.
        /// </summary>
        [JsonIgnore]
        public MlegMetaData MetaData => new MlegMetaData
        {
            PairType = PairType,
            Legs = Legs?.Select(l => new MlegLeg { Symbol = l.Symbol, LegQty = l.LegQty }).ToList() ?? new List<MlegLeg>()
        };

        public class MlegLeg
        {
            public string Symbol { get; set; }
            public int LegQty { get; set; }
        }

        public class MlegMetaData
        {
            public PairType PairType { get; set; }
            public List<MlegLeg> Legs { get; set; }
        }
    }
}
