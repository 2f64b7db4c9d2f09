/*
 * Classifies how a signed quantity change affects a signed position: opening, closing, adding to,
 * reducing, or crossing through zero. For example, current 5 with effect -8 gives final -3; the
 * signs differ, so the result is CrossShort.
 */
using System;
using BaseUtils;

namespace caltaVan.UI.OptionsMontage {
    public static class PositionImpactExtensions {
        public static PositionImpact ToPositionImpact(this decimal currentPosition, decimal effect) {
            if (currentPosition == 0m) {
                // From flat, a zero effect is not positive and so yields OpenShort.
                return effect > 0 ? PositionImpact.OpenLong : PositionImpact.OpenShort;
            }

            decimal finalPosition = currentPosition + effect;
            if (finalPosition == 0m) {
                return effect > 0 ? PositionImpact.CloseShort : PositionImpact.CloseLong;
            }
            // Same sign before and after means the position stays on one side; effect direction
            // then decides add versus reduce.
            if (Math.Sign(finalPosition) == Math.Sign(currentPosition)) {
                if (finalPosition > 0) {
                    return effect > 0 ? PositionImpact.AddLong : PositionImpact.ReduceLong;
                }
                return effect > 0 ? PositionImpact.ReduceShort : PositionImpact.AddShort;
            }
            return finalPosition > 0 ? PositionImpact.CrossLong : PositionImpact.CrossShort;
        }

        public static bool ShouldShowOnConfirmation(this PositionImpact? self) {
            return true;
        }
    }
}
