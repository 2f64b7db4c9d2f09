using RalvoLio.FixAPI.Enums;

namespace BaseUtils.FixAPI.Extensions
{
    public static class FixSideExtensions
    {
        /// <summary>
        /// A sale of any kind: sell, sell plus, and the short sales.
        /// </summary>
        public static bool IsSellSide(this FixSide side)
            => side is FixSide.Sell or FixSide.SellPlus or FixSide.SellShort or FixSide.SellShort_Exempt
                or FixSide.CrossShort or FixSide.ShortHilite;
    }
}
