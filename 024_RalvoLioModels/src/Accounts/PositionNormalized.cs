/*
 * Extends a position with day-level figures, a virtual id and multi-leg placement, and serves as
 * its own equality comparer. The two copy constructors differ by the argument's static type. An
 * IPosition argument is tested at run time and copies the extra fields only if it is also
 * normalized; otherwise FromIPosition is marked. An IPositionNormalized argument always has them
 * copied. Neither constructor copies PairType or DisplayName.
 */
namespace RalvoLio.Models.Accounts
{
    using System;
    using System.Collections.Generic;
    using BaseUtils.MultiLeg;
    using BaseUtils.Positions;

    public class PositionNormalized : Position, IPositionNormalized, IEqualityComparer<IPositionNormalized>
    {
        public string VirtualId { get; set; }
        public PairType PairType { get; set; }
        public string DisplayName { get; set; }
        
        public DateTime CreatedDateDay { get; set; }
        public DateTime UpdatedDateDay { get; set; }
        
        public decimal PriceAvgDay { get; set; }
        public decimal PriceCloseDay { get; set; }
        public decimal PriceOpenDay { get; set; }
        public decimal RealizedDay { get; set; }
        public decimal SharesDay { get; set; }
        
        public decimal SharesInDay { get; set; }
        public decimal SharesOutDay { get; set; }
        
        public long MlegID { get; set; }
        public int LegIndex { get; set; }
        public MlegDefinitionOSI MlegDefinition { get; set; }
        
        /// <summary>
        /// Set only by the constructors; the parameterless one leaves it false.
        /// </summary>
        public bool FromIPosition { get; private set; }

        public PositionNormalized()
        {
        }

        /// <summary>
        /// A null argument passes the base null check, fails the type test, and ends with
        /// FromIPosition set to true.
        /// </summary>
        public PositionNormalized(IPosition position)
            : base(position)
        {
            if (position is IPositionNormalized posN)
            {
                VirtualId = posN.VirtualId;
                CreatedDateDay = posN.CreatedDateDay;
                UpdatedDateDay = posN.UpdatedDateDay;
                PriceAvgDay = posN.PriceAvgDay;
                PriceCloseDay = posN.PriceCloseDay;
                PriceOpenDay = posN.PriceOpenDay;
                RealizedDay = posN.RealizedDay;
                SharesDay = posN.SharesDay;
                SharesInDay = posN.SharesInDay;
                SharesOutDay = posN.SharesOutDay;
                FromIPosition = posN.FromIPosition;

                MlegID = posN.MlegID;
                LegIndex = posN.LegIndex;
                MlegDefinition = posN.MlegDefinition;
            }
            else
            {
                FromIPosition = true;
            }
        }

        /// <summary>
        /// Position must not be null here, since its members are read directly after the base call.
        /// </summary>
        public PositionNormalized(IPositionNormalized position)
            : base(position)
        {
            VirtualId = position.VirtualId;
            CreatedDateDay = position.CreatedDateDay;
            UpdatedDateDay = position.UpdatedDateDay;
            PriceAvgDay = position.PriceAvgDay;
            PriceCloseDay = position.PriceCloseDay;
            PriceOpenDay = position.PriceOpenDay;
            RealizedDay = position.RealizedDay;
            SharesDay = position.SharesDay;
            SharesInDay = position.SharesInDay;
            SharesOutDay = position.SharesOutDay;
            FromIPosition = position.FromIPosition;

            MlegID = position.MlegID;
            LegIndex = position.LegIndex;
            MlegDefinition = position.MlegDefinition;
        }

        /// <summary>
        /// Compares through x alone and ignores this instance's own fields, so any
        /// PositionNormalized can act as the comparer.
        /// </summary>
        public bool Equals(IPositionNormalized x, IPositionNormalized y)
        {
            return x.DoEquals(y);
        }

        public int GetHashCode(IPositionNormalized obj)
        {
            return obj.DoGetHashCode();
        }
    }
}
