/*
 * Holds serializable price warning flags, all false by default: four warning kinds and whether
 * range or nominal warnings are sent.
 */
using System;

namespace obmeno.pricefeed
{

    [Serializable]
    public class PriceWarning
    {

        public PriceWarning()
        {
        }

        public bool rangeWarning = false;
        public bool nominalWarning = false;
        public bool nominalPercentWarning = false;
        public bool noNominalWarning = false;

        public bool sendRangeWarning = false;
        public bool sendNominalWarning = false;
    }

}
