/*
 * Adapts an INotificationEngine supplied as a plain object and passes each order-action and
 * notification call to it unchanged, returning its results.
 */
using lib.info;
using lib.util;
using lib.remote;
using lib.service;

using obmeno.order;

namespace lib.proxy
{
  //Generate proxy implemetation code for NotificationEngine Bridge Interface
  public class NotificationEngineBridgeImpl : INotificationEngine, IService
  {
    /// <summary>
    /// Only the constructor sets this. A null a_host gets through the cast, so every later call
    /// throws NullReferenceException.
    /// </summary>
    private INotificationEngine host;

    /// <summary>
    /// The cast throws InvalidCastException if a_host does not implement INotificationEngine, so a
    /// wrong object fails here rather than on first use.
    /// </summary>
    public NotificationEngineBridgeImpl(object a_host)
    {
      host = (INotificationEngine)a_host;
    }
    private void debugOut(object a_msg, params object[] a_param)
    {
      Library.debugOut(this, a_msg, a_param);
    }
#region IService Members
    public void connectServerService()
    {
    }
#endregion

		virtual public void processOrderAction(
      string a_action_code
      , obmeno.order.DSOrders a_order
      , obmeno.order.DSOrders a_old_order
    )
{
      this.host.processOrderAction(a_action_code, a_order, a_old_order);
    }

		/// <summary>
		/// This overload passes a_trading_break in the same position to the host's matching
		/// overload.
		/// </summary>
		virtual public void processOrderAction(
      string a_action_code
      , string a_trading_break
      , obmeno.order.DSOrders a_order
      , obmeno.order.DSOrders a_old_order
    )
{
      this.host.processOrderAction(a_action_code, a_trading_break, a_order, a_old_order);
    }

		virtual public void sendNotificationMessage(
      obmeno.order.NotificationMessage a_msg
    )
{
      this.host.sendNotificationMessage(a_msg);
    }

		virtual public void sendNotificationMessageAsync(
      obmeno.order.NotificationMessage a_msg
    )
{
      this.host.sendNotificationMessageAsync(a_msg);
    }

		/// <summary>
		/// Returns the host's count unchanged; the int cast does no conversion.
		/// </summary>
		virtual public int sendNotificationEmailWithAttachment(
      string a_subject,
      string a_content,
      System.Collections.IList a_mailTo,
      System.Collections.IList a_attachment
    )
{
      return (int)this.host.sendNotificationEmailWithAttachment(a_subject, a_content, a_mailTo, a_attachment);
    }

		virtual public obmeno.order.PhoneNumber[] parsePhoneNumbers(
      string a_phone_numbers
    )
{
      return (obmeno.order.PhoneNumber[])this.host.parsePhoneNumbers(a_phone_numbers);
    }

  }
} //namespace lib.proxy
