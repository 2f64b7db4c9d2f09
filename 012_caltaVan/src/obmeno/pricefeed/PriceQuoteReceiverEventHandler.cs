namespace obmeno.pricefeed
{
	// Price quote receiver event
	public delegate void PriceQuoteReceiverEventHandler(object sender, PriceQuoteReceiverEventArgs e);
}
