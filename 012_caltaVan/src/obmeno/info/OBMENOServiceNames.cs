namespace obmeno.info
{
    /// <summary>Names under which the trading services are registered.</summary>
    public static class OBMENOServiceNames
    {
        public const string CacheService = "CacheService";
        public const string CommonCacheService = "CommonCacheService";
        public const string NotificationEngine = "NotificationEngine";
        public const string OCGController = "OCGController";
    }

    /// <summary>Which rate of a currency is wanted.</summary>
    public enum CurrencyRateType
    {
        bid,
        ask
    }

    /// <summary>
    /// A site's client numbering: turns a client account into the IDs shown to other systems.
    /// </summary>
    public abstract class ClientNoFormatter
    {
        public abstract string toClientID(string a_client_acc);

        public abstract string toIVRSLoginID(string a_client_acc);

        public abstract string toBankPaymentNo(string a_client_acc);
    }
}
