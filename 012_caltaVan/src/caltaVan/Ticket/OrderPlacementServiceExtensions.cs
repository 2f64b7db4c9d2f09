/*
 * Asks the user to confirm an order before it is placed, unless the ticket settings turn
 * confirmation off.
 */
using caltaVan.UI.Ticket;
using caltaVan.UI.Ticket.OrderConfirmation;
using RalvoLio.DataClient.Orders;

namespace caltaVan.Ticket
{
	public static class OrderPlacementServiceExtensions
	{
		public static bool ConfirmOrderPlacement(
			OrderPlacementRequest order,
			OrderRecap orderRecap,
			TicketSettingsViewModel ticketSettings
		)
		{
			if (!ticketSettings.ConfirmOrderPlacement)
			{
				return true;
			}

			var window = new OrderConfirmationWindow(order, orderRecap, ticketSettings)
			{
				Title = GetWindowTitle((string)order.Instrument),
			};

			// A dialog closed with any result other than true, such as false or null, counts as
			// declined.
			return window.ShowDialog() == true;
		}

		private static string GetWindowTitle(string symbol)
		{
			return $"Order Confirmation: {symbol}";
		}
	}
}
