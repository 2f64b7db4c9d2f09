namespace RalvoLio.Models.Accounts
{
    using System;
    using BaseUtils.Markets;
    using BaseUtils.Positions;
    using Newtonsoft.Json;
    using RalvoLio.FixAPI.Enums;

    /// <summary>
    /// Trading position.
    /// </summary>
    public class Position : DataClient.Types.ClientEntityBase, IPosition
    {
        /// <summary>
        /// ThreadStatic gives each thread its own settings instance, so the lazy setup in ToJson
        /// needs no lock. A field initializer would only run on the first thread, which is why
        /// setup is done lazily.
        /// </summary>
        [ThreadStatic]
        static JsonSerializerSettings JsonSerializerSettings;

        // ----------------------------------------------------------

        public string Account      { get => AccountId; set => AccountId = value; }

        [Obsolete]
        public string      AccountId      { get; set; }

        public string       Symbol         { get; set; }
        public FixPositionSide Side { get; set; }
        public decimal      Shares         { get; set; }
        public decimal      Realized       { get; set; }
        
        /// <summary>
        /// Type of position account (buy like asset, or short, like loan)
        /// </summary>
        public FixAccountType AccountType { get; set; }

        /// <summary>
        /// not used, left for compatibility
        /// </summary>
        [Obsolete]
        public char ActionType { get; set; }

        /// <summary>
        /// DayOvr is copied from the source position in the copy constructor like the other fields.
        /// </summary>
        public string DayOvr { get; set; }

        /// <summary>
        /// not used, left for compatibility
        /// </summary>
        [Obsolete]
        public uint DBAccountId { get; set; }

        public long DBPositionId { get; set; }
        
        /// <summary>
        /// This represents a string value of DBPostionId, that we are delivering at ths point
        /// because the values can be larger than 2^32 - that is getting lost in data conversion. 
        /// Temporary solution until we pass DBPositionId in a different way (store it as client data located in IOrder.Client).
        /// </summary>
        public string DBPositionIdAsString { get; set; }

        /// <summary>
        /// DTOptExp is stored as a long and is copied from the source position unchanged.
        /// </summary>
        public long DTOptExp { get; set; }
        public decimal PriceAvg { get; set; }
        public decimal PriceClose { get; set; }
        public decimal PriceOpen { get; set; }
        public decimal PriceStrike { get; set; }
        public FixPutCall PutCall { get; set; }

        public SecurityType SecurityType { get; set; }

        public decimal      SharesIn       { get; set; }
        public decimal      SharesOut      { get; set; }
        
        [Obsolete]
        public long Sym           { get; set; }
        
        public string TradedSymbol { get; set; }
        
        public string RootSymbol { get; set; }

        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string   Entity { get; set; }
        
        [JsonIgnore] public bool IsClearing { get; set; }

        /// <summary>
        /// Margin requirement for that particular position
        /// undefined - if equal 0
        /// </summary>
        public decimal MarginRequirement { get; set; }
        
        /// <summary>
        /// Maintenance requirement for that particular position
        /// undefined - if equal 0
        /// </summary>
        public decimal MaintenanceRequirement { get; set; }

        // ----------------------------------------------------------
        // constructors

        public Position() : base(null)
        {}

        /// <summary>
        /// Passes the source to the base only as an IClientEntity. If it isn't one, the base
        /// receives null.
        /// </summary>
        public Position(IPosition position)
            : base(position as DataClient.Interfaces.IClientEntity)
        {
            // A null source leaves a position with all default values instead of throwing.
            if (position == null)
            {
                return;
            }
            // DBPositionIdAsString, Entity, IsClearing and both requirement fields are not copied,
            // so they keep their defaults.
            Account = position.Account;
            AccountType = position.AccountType;
            DayOvr  = position.DayOvr;
            DBAccountId = position.DBAccountId;
            DBPositionId = position.DBPositionId;
            DTOptExp = position.DTOptExp;
            PriceAvg = position.PriceAvg;
            PriceClose = position.PriceClose;
            PriceOpen = position.PriceOpen;
            PriceStrike = position.PriceStrike;
            PutCall = position.PutCall;
            Realized = position.Realized;
            SecurityType = position.SecurityType;
            Shares = position.Shares;
            SharesIn = position.SharesIn;
            SharesOut = position.SharesOut;
            Side = position.Side;
            Sym = position.Sym;
            Symbol = position.Symbol;
            TradedSymbol = position.TradedSymbol;
            RootSymbol = position.RootSymbol;
            CreatedDate = position.CreatedDate;
            UpdatedDate = position.UpdatedDate;
        }

        // ----------------------------------------------------------

        public string ToJson()
        {
            // Serializer settings are created once per thread and reused. Members equal to their
            // default value are left out of the JSON, so zero margin requirements and zero prices
            // are omitted.
            if (JsonSerializerSettings == null)
            {
                JsonSerializerSettings = new JsonSerializerSettings
                {
                    DefaultValueHandling = DefaultValueHandling.Ignore
                };
            }

            return JsonConvert.SerializeObject(this, JsonSerializerSettings);
        }
    }
}
