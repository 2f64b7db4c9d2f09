/*
 * Carries a command name and one string parameter as plain public fields.
 */
namespace obmeno.pricefeed
{
    public class PriceQuoteCommandEvent
    {
        public string command;
        public string command_param;
    }
}
