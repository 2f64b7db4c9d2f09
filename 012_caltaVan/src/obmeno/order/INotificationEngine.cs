/*
 * Only the contract is shown here. Each processOrderAction overload receives the action code
 * together with the order as it is now and as it was; the second overload also takes a trading
 * break string. Message sending comes in a blocking form and an asynchronous form.
 */
namespace obmeno.order
{
    /// <summary>The notification engine: order notices, e-mail and SMS notifications, phone number parsing.</summary>
    public interface INotificationEngine
    {
        void processOrderAction(string a_action_code , obmeno.order.DSOrders a_order , obmeno.order.DSOrders a_old_order);

        void processOrderAction(string a_action_code , string a_trading_break , obmeno.order.DSOrders a_order , obmeno.order.DSOrders a_old_order);

        void sendNotificationMessage(obmeno.order.NotificationMessage a_msg);

        void sendNotificationMessageAsync(obmeno.order.NotificationMessage a_msg);

        int sendNotificationEmailWithAttachment(string a_subject, string a_content, System.Collections.IList a_mailTo, System.Collections.IList a_attachment);

        obmeno.order.PhoneNumber[] parsePhoneNumbers(string a_phone_numbers);
    }
}
