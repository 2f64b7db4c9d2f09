/*
 * Declares the profit-and-loss contract: two commands that act on one trade or record by id, and
 * nine queries. Every query takes the same five arguments in the same order, so one filter set can
 * be passed to each. The record queries return DataTable rows, while the P/L queries return the
 * summary, detail and return-info objects named in their signatures.
 */
using System;
using System.Data;
using lib.info;

namespace obmeno.info
{
    /// <summary>
    /// The profit-and-loss service: processes trade records, reprices them, and answers record
    /// and P/L queries filtered by account, exchange, product and a time range.
    /// </summary>
    public interface IMTSPLService
    {
        void ProcessTradeRecord(string a_trade_id);

        /// <summary>
        /// Takes the record id and a decimal price, and returns nothing.
        /// </summary>
        void UpdateRecordPrice(string a_record_id, decimal a_new_price);

        DataTable getPLIncomingRecordSummary(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);

        DataTable getPLIncomingRecordDetail(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);

        DataTable getPLMatchedRecordSummary(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);

        DataTable getPLMatchedRecordDetail(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);

        PLUnmatchedSummary getPLUnmatchedSummary(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);

        PLUnmatchedDetail getPLUnmatchedDetail(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);

        PLMatchedSummary getPLMatchedSummary(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);

        PLMatchedDetail getPLMatchedDetail(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);

        PLReturnInfo getPLReturnInfo(string a_cacc, string a_exchange, string a_product, DateTime a_start, DateTime a_end);
    }
}
