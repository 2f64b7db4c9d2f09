/*
 * Lets a view follow a change in option selection; the symbol defaults to null.
 */
using System;

namespace caltaVan.UI.ComplexOptionsNew
{
    public interface ISyncOption
    {
        void OptionSelectionChanged(DateTime date, ulong strike, string optionType, string symbol = null);
    }
}
