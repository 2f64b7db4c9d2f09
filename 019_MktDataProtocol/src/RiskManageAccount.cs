/*
 * Carries an account-management record tagged MT_RISK_MANAGE_ACCOUNT: identifiers, personal and
 * contact details, trading permissions, buying-power settings, balances and symbol lists, all in
 * fixed-width slots. VirtualWriteData emits the header and then every field in declaration order,
 * using FastString's own writer for text and IOReady.WriteMember for numbers and bytes.
 * VirtualReadData walks the same sequence, and both methods return the precomputed _IOSize. Two
 * subclasses with identical bodies each append an InternalRiskUserData block after the base record
 * and return their own size.
 */
using RalvoLio.Models.DataClient.Types;
using BaseUtils;
using MessagePack;

namespace MktDataProtocol
{
    /// <summary>
    /// With keyAsPropertyName set, MessagePack writes public fields as a map keyed by field name.
    /// That path therefore does not depend on the positional order used by VirtualReadData and
    /// VirtualWriteData.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class RiskManageAccount : Header
    {
        /// <summary>
        /// Both the Instructions and PrDisplay header values start at zero here. The subclasses
        /// declare no constructor, so they also run this one, and it passes this class's _IOSize to
        /// the header.
        /// </summary>
        public RiskManageAccount() : base(_IOSize, MessageType.MT_RISK_MANAGE_ACCOUNT)
        {
            Instructions = 0;
            PrDisplay = 0;
        }

        /// <summary>
        /// On every line the IOSize value equals the FastString capacity; when changing a width,
        /// change both numbers together so they stay equal.
        /// </summary>
        [IOSize(10)] public FastString action_type = new FastString(10);
        [IOSize(16)] public FastString server = new FastString(16);
        [IOSize(16)] public FastString firm = new FastString(16);
        [IOSize(16)] public FastString branch = new FastString(16);
        [IOSize(15)] public FastString username = new FastString(15);
        /// <summary>
        /// These two 64-bit identifiers sit between text fields in the wire order, so their
        /// position, not just their value, is part of the layout.
        /// </summary>
        public long acnoID;
        public long traderID;
        [IOSize(15)] public FastString acno = new FastString(15);
        /// <summary>
        /// This flag is kept as a raw byte, like the permission and option flags further down, so
        /// any value from 0 to 255 round-trips unchanged.
        /// </summary>
        public byte trading_suspended;
        [IOSize(50)] public FastString entity = new FastString(50);
        [IOSize(30)] public FastString first_name = new FastString(30);
        [IOSize(30)] public FastString middle_name = new FastString(30);
        [IOSize(30)] public FastString last_name = new FastString(30);
        [IOSize(50)] public FastString tax_idssn = new FastString(50);
        [IOSize(250)] public FastString address1 = new FastString(250);
        [IOSize(250)] public FastString address2 = new FastString(250);
        [IOSize(150)] public FastString city = new FastString(150);
        [IOSize(150)] public FastString state = new FastString(150);
        [IOSize(10)] public FastString zip = new FastString(10);
        [IOSize(50)] public FastString home_phone = new FastString(50);
        [IOSize(50)] public FastString office_phone = new FastString(50);
        [IOSize(50)] public FastString cell_phone = new FastString(50);
        [IOSize(50)] public FastString fax = new FastString(50);
        [IOSize(50)] public FastString master_account = new FastString(50);
        [IOSize(250)] public FastString notes = new FastString(250);
        public byte buy_stocks_permision;
        [IOSize(50)] public FastString buy_stocks_plus_amount = new FastString(50);
        [IOSize(50)] public FastString buy_stock_otc_bulletin_boards = new FastString(50);
        public byte short_stocks_permision;
        [IOSize(50)] public FastString short_stocks_plus_amount = new FastString(50);
        [IOSize(50)] public FastString short_stock_otc_bulletin_boards = new FastString(50);
        /// <summary>
        /// A freshly built message carries 1 here. VirtualReadData overwrites it with whatever the
        /// buffer holds, including 0.
        /// </summary>
        public int bp_multiplier = 1;
        /// <summary>
        /// This buying-power amount, like the plus-amount fields above, travels as 50-character
        /// text rather than as a number; this class never parses it.
        /// </summary>
        [IOSize(50)] public FastString fixed_buying_power_amount = new FastString(50);
        public double margin_buying_power;
        public long schedule;
        [IOSize(50)] public FastString rep_code = new FastString(50);
        public int max_order_size;
        public int route_commision_type;
        [IOSize(5)] public FastString type = new FastString(5);
        [IOSize(16)] public FastString status = new FastString(16);
        [IOSize(9)] public FastString mode = new FastString(9);
        [IOSize(5)] public FastString active = new FastString(5);
        public int share_lmt;
        public double dollar_lmt;
        public double equity;
        public double realize;
        public double unrealize;
        public double open_balance;
        public double balance;
        public double openbuy_power;
        [IOSize(2)] public FastString office_code = new FastString(2);
        [IOSize(4)] public FastString correspondent_code = new FastString(4);
        [IOSize(3)] public FastString currency_code = new FastString(3);
        public int option_trading;
        /// <summary>
        /// These two fields have a capacity of one character each, so they can carry only a single
        /// character apiece.
        /// </summary>
        [IOSize(1)] public FastString trader_first_name = new FastString(1);
        [IOSize(1)] public FastString trader_last_name = new FastString(1);
        public double night_buying_power;
        public byte enable_allocations_trading;
        public byte useUMC;
        public double accumulated_cash;
        public byte disable_cs_trading;
        [IOSize(10)] public FastString form_window_requester = new FastString(10);
        /// <summary>
        /// The three symbol-list fields reserve 1000 characters each. Together that is 3000 of the
        /// 5054 characters of text capacity declared in this class.
        /// </summary>
        [IOSize(1000)] public FastString allowed_symbols = new FastString(1000);
        [IOSize(1000)] public FastString restricted_short_symbols = new FastString(1000);
        [IOSize(1000)] public FastString blocked_cs_symbols = new FastString(1000);
        [IOSize(10)] public FastString account_holder_type = new FastString(10);
        [IOSize(50)] public FastString cs_master_account = new FastString(50);
        [IOSize(50)] public FastString opt_master_account = new FastString(50);

        /// <summary>
        /// pos starts past the header by the count Header reports and then advances by each call's
        /// return value. Text fields move it by what FastString.VirtualReadData returns, and
        /// numeric fields by what IOReady.ReadMember returns. The final pos is discarded: callers
        /// get _IOSize, so how far they skip is fixed by the type, not by how far pos moved.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            int pos = offset + base.VirtualReadData(buffer, offset);

            pos += action_type.VirtualReadData(buffer, pos);
            pos += server.VirtualReadData(buffer, pos);
            pos += firm.VirtualReadData(buffer, pos);
            pos += branch.VirtualReadData(buffer, pos);
            pos += username.VirtualReadData(buffer, pos);
            pos += IOReady.ReadMember(buffer, pos, out acnoID);
            pos += IOReady.ReadMember(buffer, pos, out traderID);
            pos += acno.VirtualReadData(buffer, pos);
            pos += IOReady.ReadMember(buffer, pos, out trading_suspended);
            pos += entity.VirtualReadData(buffer, pos);
            pos += first_name.VirtualReadData(buffer, pos);
            pos += middle_name.VirtualReadData(buffer, pos);
            pos += last_name.VirtualReadData(buffer, pos);
            pos += tax_idssn.VirtualReadData(buffer, pos);
            pos += address1.VirtualReadData(buffer, pos);
            pos += address2.VirtualReadData(buffer, pos);
            pos += city.VirtualReadData(buffer, pos);
            pos += state.VirtualReadData(buffer, pos);
            pos += zip.VirtualReadData(buffer, pos);
            pos += home_phone.VirtualReadData(buffer, pos);
            pos += office_phone.VirtualReadData(buffer, pos);
            pos += cell_phone.VirtualReadData(buffer, pos);
            pos += fax.VirtualReadData(buffer, pos);
            pos += master_account.VirtualReadData(buffer, pos);
            pos += notes.VirtualReadData(buffer, pos);
            pos += IOReady.ReadMember(buffer, pos, out buy_stocks_permision);
            pos += buy_stocks_plus_amount.VirtualReadData(buffer, pos);
            pos += buy_stock_otc_bulletin_boards.VirtualReadData(buffer, pos);
            pos += IOReady.ReadMember(buffer, pos, out short_stocks_permision);
            pos += short_stocks_plus_amount.VirtualReadData(buffer, pos);
            pos += short_stock_otc_bulletin_boards.VirtualReadData(buffer, pos);
            // The int read here replaces the default of 1 set at construction.
            pos += IOReady.ReadMember(buffer, pos, out bp_multiplier);
            pos += fixed_buying_power_amount.VirtualReadData(buffer, pos);
            pos += IOReady.ReadMember(buffer, pos, out margin_buying_power);
            pos += IOReady.ReadMember(buffer, pos, out schedule);
            pos += rep_code.VirtualReadData(buffer, pos);
            pos += IOReady.ReadMember(buffer, pos, out max_order_size);
            pos += IOReady.ReadMember(buffer, pos, out route_commision_type);
            pos += type.VirtualReadData(buffer, pos);
            pos += status.VirtualReadData(buffer, pos);
            pos += mode.VirtualReadData(buffer, pos);
            pos += active.VirtualReadData(buffer, pos);
            pos += IOReady.ReadMember(buffer, pos, out share_lmt);
            pos += IOReady.ReadMember(buffer, pos, out dollar_lmt);
            pos += IOReady.ReadMember(buffer, pos, out equity);
            pos += IOReady.ReadMember(buffer, pos, out realize);
            pos += IOReady.ReadMember(buffer, pos, out unrealize);
            pos += IOReady.ReadMember(buffer, pos, out open_balance);
            pos += IOReady.ReadMember(buffer, pos, out balance);
            pos += IOReady.ReadMember(buffer, pos, out openbuy_power);
            pos += office_code.VirtualReadData(buffer, pos);
            pos += correspondent_code.VirtualReadData(buffer, pos);
            pos += currency_code.VirtualReadData(buffer, pos);
            // Unlike the single-byte flags around it, option_trading is an int, so both sides must
            // treat it as four bytes wide at this position.
            pos += IOReady.ReadMember(buffer, pos, out option_trading);
            pos += trader_first_name.VirtualReadData(buffer, pos);
            pos += trader_last_name.VirtualReadData(buffer, pos);
            pos += IOReady.ReadMember(buffer, pos, out night_buying_power);
            pos += IOReady.ReadMember(buffer, pos, out enable_allocations_trading);
            pos += IOReady.ReadMember(buffer, pos, out useUMC);
            pos += IOReady.ReadMember(buffer, pos, out accumulated_cash);
            pos += IOReady.ReadMember(buffer, pos, out disable_cs_trading);
            pos += form_window_requester.VirtualReadData(buffer, pos);
            pos += allowed_symbols.VirtualReadData(buffer, pos);
            pos += restricted_short_symbols.VirtualReadData(buffer, pos);
            pos += blocked_cs_symbols.VirtualReadData(buffer, pos);
            pos += account_holder_type.VirtualReadData(buffer, pos);
            pos += cs_master_account.VirtualReadData(buffer, pos);
            pos += opt_master_account.VirtualReadData(buffer, pos);
            return _IOSize;
        }

        /// <summary>
        /// Writes exactly the sequence VirtualReadData reads. Inserting, removing or reordering a
        /// field needs the same edit in both methods, or every later field lands at the wrong
        /// offset.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            // pos resumes wherever the header says its own bytes ended.
            int pos = offset + base.VirtualWriteData(buffer, offset);
            pos += action_type.VirtualWriteData(buffer, pos);
            pos += server.VirtualWriteData(buffer, pos);
            pos += firm.VirtualWriteData(buffer, pos);
            pos += branch.VirtualWriteData(buffer, pos);
            pos += username.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, acnoID);
            pos += IOReady.WriteMember(buffer, pos, traderID);
            pos += acno.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, trading_suspended);
            pos += entity.VirtualWriteData(buffer, pos);
            pos += first_name.VirtualWriteData(buffer, pos);
            pos += middle_name.VirtualWriteData(buffer, pos);
            pos += last_name.VirtualWriteData(buffer, pos);
            pos += tax_idssn.VirtualWriteData(buffer, pos);
            pos += address1.VirtualWriteData(buffer, pos);
            pos += address2.VirtualWriteData(buffer, pos);
            pos += city.VirtualWriteData(buffer, pos);
            pos += state.VirtualWriteData(buffer, pos);
            pos += zip.VirtualWriteData(buffer, pos);
            pos += home_phone.VirtualWriteData(buffer, pos);
            pos += office_phone.VirtualWriteData(buffer, pos);
            pos += cell_phone.VirtualWriteData(buffer, pos);
            pos += fax.VirtualWriteData(buffer, pos);
            pos += master_account.VirtualWriteData(buffer, pos);
            pos += notes.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, buy_stocks_permision);
            pos += buy_stocks_plus_amount.VirtualWriteData(buffer, pos);
            pos += buy_stock_otc_bulletin_boards.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, short_stocks_permision);
            pos += short_stocks_plus_amount.VirtualWriteData(buffer, pos);
            pos += short_stock_otc_bulletin_boards.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, bp_multiplier);
            pos += fixed_buying_power_amount.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, margin_buying_power);
            pos += IOReady.WriteMember(buffer, pos, schedule);
            pos += rep_code.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, max_order_size);
            pos += IOReady.WriteMember(buffer, pos, route_commision_type);
            pos += type.VirtualWriteData(buffer, pos);
            pos += status.VirtualWriteData(buffer, pos);
            pos += mode.VirtualWriteData(buffer, pos);
            pos += active.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, share_lmt);
            pos += IOReady.WriteMember(buffer, pos, dollar_lmt);
            pos += IOReady.WriteMember(buffer, pos, equity);
            pos += IOReady.WriteMember(buffer, pos, realize);
            pos += IOReady.WriteMember(buffer, pos, unrealize);
            pos += IOReady.WriteMember(buffer, pos, open_balance);
            pos += IOReady.WriteMember(buffer, pos, balance);
            pos += IOReady.WriteMember(buffer, pos, openbuy_power);
            pos += office_code.VirtualWriteData(buffer, pos);
            pos += correspondent_code.VirtualWriteData(buffer, pos);
            pos += currency_code.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, option_trading);
            pos += trader_first_name.VirtualWriteData(buffer, pos);
            pos += trader_last_name.VirtualWriteData(buffer, pos);
            pos += IOReady.WriteMember(buffer, pos, night_buying_power);
            pos += IOReady.WriteMember(buffer, pos, enable_allocations_trading);
            pos += IOReady.WriteMember(buffer, pos, useUMC);
            pos += IOReady.WriteMember(buffer, pos, accumulated_cash);
            pos += IOReady.WriteMember(buffer, pos, disable_cs_trading);
            pos += form_window_requester.VirtualWriteData(buffer, pos);
            pos += allowed_symbols.VirtualWriteData(buffer, pos);
            pos += restricted_short_symbols.VirtualWriteData(buffer, pos);
            pos += blocked_cs_symbols.VirtualWriteData(buffer, pos);
            pos += account_holder_type.VirtualWriteData(buffer, pos);
            pos += cs_master_account.VirtualWriteData(buffer, pos);
            pos += opt_master_account.VirtualWriteData(buffer, pos);

            return _IOSize;
        }
        /// <summary>
        /// Evaluated once when the class is first used. Because it is private, each subclass below
        /// declares and keeps a separate value of its own.
        /// </summary>
        static int _IOSize = IOReady.SizeOf(typeof(RiskManageAccount));
    }

    /// <summary>
    /// Extends the base record with an InternalRiskUserData block placed directly after the base
    /// record's reported size.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class InternalRiskManageAccount : RiskManageAccount
    {
        /// <summary>
        /// The user block is created along with the message, so both the read and write paths have
        /// an instance to work on unless a caller replaces it.
        /// </summary>
        public InternalRiskUserData user = new InternalRiskUserData();
        /// <summary>
        /// base.VirtualReadData returns RiskManageAccount's _IOSize. The user block is therefore
        /// read starting exactly that many bytes after offset, whatever distance the base fields'
        /// own reads covered.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += user.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        /// <summary>
        /// The order matches the read: base record first, then the user block, so this layout is
        /// the base layout with the user data as a tail.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += user.VirtualWriteData(buffer, offset);
            return _IOSize;
        }

        /// <summary>
        /// The new modifier hides the base class's name. This value is what both overrides here
        /// return, while the inherited constructor still hands the header RiskManageAccount's size.
        /// </summary>
        new static int _IOSize = IOReady.SizeOf(typeof(InternalRiskManageAccount));
    }
    /// <summary>
    /// Same fields, layout and method bodies as InternalRiskManageAccount, but a distinct type, so
    /// its size and its MessagePack handling are resolved separately.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class RiskInternalManageAccount : RiskManageAccount 
    {
        public InternalRiskUserData user = new InternalRiskUserData();
        /// <summary>
        /// Reads the base record, then the user block at the offset the base reports, and returns
        /// this type's own _IOSize.
        /// </summary>
        public override int VirtualReadData(byte[] buffer, int offset)
        {
            offset += base.VirtualReadData(buffer, offset);
            offset += user.VirtualReadData(buffer, offset);
            return _IOSize;
        }

        /// <summary>
        /// Writes in the same order the read above expects: base record, then user block.
        /// </summary>
        public override int VirtualWriteData(byte[] buffer, int offset)
        {
            offset += base.VirtualWriteData(buffer, offset);
            offset += user.VirtualWriteData(buffer, offset);
            return _IOSize;
        }

        /// <summary>
        /// Computed from this type alone. It matches InternalRiskManageAccount's value only because
        /// the two classes declare the same fields.
        /// </summary>
        new static int _IOSize = IOReady.SizeOf(typeof(RiskInternalManageAccount));
    }
}
