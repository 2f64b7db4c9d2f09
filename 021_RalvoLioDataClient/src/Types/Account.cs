/*
 * An account's identity plus settable buying-power and status figures, serving as both IAccount
 * and IAccountInfo. The identity is fixed at construction. Equals and GetHashCode both use
 * AccountId and InternalAccountId, so equal accounts hash alike as dictionary keys or set members.
 */
using System;
using RalvoLio.DataClient.Interfaces;

namespace RalvoLio.DataClient.Types
{
    public class Account : IAccount, IAccountInfo
    {
        public Account(string accountId, uint internalAccountId, uint branchId, uint traderId, bool linkedAccount)
        {
            AccountId = accountId;
            InternalAccountId = internalAccountId;
            BranchId = branchId;
            TraderId = traderId;
            LinkedAccount = linkedAccount;
        }

        public override int GetHashCode()
        {
            // Combines the two identity fields: with an AccountId hash h and an InternalAccountId
            // of 5, the result is 31 * (217 + h) + 5 = 6732 + 31h, wrapping on overflow in the
            // default unchecked context. A null AccountId throws here.
            var hash = 7;
            hash = 31 * hash + AccountId.GetHashCode();
            hash = 31 * hash + (int)InternalAccountId;
            return hash;
        }

        public override bool Equals(object obj)
        {
            // Another Account is compared by AccountId and InternalAccountId only, so branch,
            // trader, link and figures are ignored; anything else, null included, falls back to
            // reference equality and gives false.
            var account = obj as Account;
            if (account != null)
                return AccountId.Equals(account.AccountId) && InternalAccountId == account.InternalAccountId;
            return base.Equals(obj);
        }

        // IAccount
        public string AccountId { get; }
        /// <summary>
        /// The account's number, as the models' accounts name it; the same as AccountId.
        /// </summary>
        public string AccountNumber => AccountId;
        public uint InternalAccountId { get; }
        public uint BranchId { get; }
        public uint TraderId { get; }
        public bool LinkedAccount { get; }

        // IAccountInfo
        public string Accno => AccountId;
        /// <summary>
        /// Unlike the identity, the IAccountInfo figures have public setters, so they start at zero
        /// and can only be set after construction.
        /// </summary>
        public byte TrdStat { get; set; }
        public uint BpMultiplier { get; set; }
        public byte OptTrading { get; set; }
        public double BpMargin { get; set; }
        public double BpEquity { get; set; }
        public double Realized { get; set; }
        public double BOvernight { get; set; }
    }
}
