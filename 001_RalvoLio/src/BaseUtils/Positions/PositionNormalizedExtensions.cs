using System;

namespace BaseUtils.Positions
{
    public static class PositionNormalizedExtensions
    {
        /// <summary>
        /// Two normalized positions are the same when they are the same leg (leg index and
        /// database position) of the same virtual position.
        /// </summary>
        public static bool DoEquals(this IPositionNormalized x, IPositionNormalized y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return string.Equals(x.VirtualId, y.VirtualId, StringComparison.Ordinal)
                && x.DBPositionId == y.DBPositionId
                && x.LegIndex == y.LegIndex;
        }

        public static int DoGetHashCode(this IPositionNormalized obj)
        {
            return obj == null ? 0 : HashCode.Combine(obj.VirtualId, obj.DBPositionId, obj.LegIndex);
        }
    }
}
