namespace obmeno.order
{
    /// <summary>
    /// The client trade book streaming service: its AE and port, enabling a client account's trade
    /// book, listing and reading its files, and user-defined average costs.
    /// </summary>
    public interface IClientTradeBookStreamingService
    {
        string getAE();

        int getPort();

        void enableClientAccTradeBook(TradeBookLoginInfo a_info);

        string[] getFiles(string a_path, string a_pattern);

        byte[] getFile(string a_file_name);

        void sendUserDefinedAvgCost(string a_client_acc, string a_product_id, decimal a_ud_avg_cost);
    }
}
