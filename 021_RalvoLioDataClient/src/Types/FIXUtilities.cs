/*
 * Maps an order side to its FIX tag 54 character: buy '1', sell '2', sell short '5', and a space
 * for any other side.
 */
namespace RalvoLio.DataClient.Types
{
    public static class FIXUtilities
    {
        public static char OrdSideToFixSide(enumOrdSide side)
        {
            switch (side)
            {
                case enumOrdSide.BUY: return '1';
                case enumOrdSide.SELL: return '2';
                case enumOrdSide.SHORT: return '5';
                default: return ' ';
            }
        }
    }
}
