/*
 * String constants whose values equal their own names, so code that sends or listens for a message
 * by name shares one spelling for execution reports, buying power, position, locate and margin
 * updates, reconnects, refreshes and portfolio drops.
 */
namespace RalvoLio.Models.Accounts
{
    /// <summary>
    /// A struct with only const members, so it carries no data and is used through its type name.
    /// </summary>
    public struct SRConstants
    {        
        public const string ReceiveExecutionReport = "ReceiveExecutionReport";        
        public const string ReceiveBuyingPowerUpdate = "ReceiveBuyingPowerUpdate";
        public const string ReceivePositionUpdate = "ReceivePositionUpdate";
        public const string ReceiveVirtualPositionUpdate = "ReceiveVirtualPositionUpdate";
        public const string ReceiveLocateUpdate = "ReceiveLocateUpdate";
        public const string ReceiveLocateAvailabilityUpdate = "ReceiveLocateAvailabilityUpdate";
        public const string Reconnect = "Reconnect";
        public const string RefreshNotification = "RefreshNotification";
        public const string RefreshNotificationWithAccount = "RefreshNotificationWithAccount";
        public const string DropVirtualPortfolio = "DropVirtualPortfolio";
        public const string MarginDetailsUpdate = "MarginDetailsUpdate";
    }
}
