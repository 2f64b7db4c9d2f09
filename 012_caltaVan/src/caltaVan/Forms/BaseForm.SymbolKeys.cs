namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        /// <summary>When true, letters and digits typed into the window spell a symbol for it.</summary>
        protected bool UseSymbolKeyPressProcessor { get; set; }

        /// <summary>When true, the numeric keypad's keys stay with the window's own controls instead of spelling a symbol.</summary>
        protected bool SymbolProcessorSuppressNumPad { get; set; }

        /// <summary>False for a window that takes its symbol as a context (OnContext) instead of through OnSymbolChange.</summary>
        protected bool UsesLegacySymbolContext { get; set; } = true;
    }
}
