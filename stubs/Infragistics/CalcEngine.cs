// Stands in for the Infragistics library: Infragistics.Win.CalcEngine and
// Infragistics.Win.UltraWinCalcManager (the formula engine the formula builder lists from).
using System.ComponentModel;

namespace Infragistics.Win.CalcEngine
{
    /// <summary>A function the formula engine offers, by name.</summary>
    public abstract class UltraCalcFunction { }

    /// <summary>Something that holds a formula: a grid column, a control's value, ...</summary>
    public interface IFormulaProvider { }
}

namespace Infragistics.Win.UltraWinCalcManager
{
    /// <summary>The component that works out the formulas of the providers on a form.</summary>
    public class UltraCalcManager : Component { }
}
