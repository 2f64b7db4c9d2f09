using System.ComponentModel;
using Infragistics.Win.CalcEngine;

namespace Infragistics.Win.UltraWinCalcManager.FormulaBuilder
{
	/// <summary>
	/// Event arguments for the FunctionInitializing event in the FormulaBuilderDialog.
	/// </summary>
	public class FunctionInitializingEventArgs : System.ComponentModel.CancelEventArgs
	{
		#region Private Vars

		/// <summary>
		/// Set once in the constructor and exposed read-only; a handler can only refuse the
		/// function through Cancel, not replace it.
		/// </summary>
		private UltraCalcFunction	function;
		private IFormulaProvider	formulaProvider;
		#endregion Private Vars

		#region Constructor 

			/// <summary>
			/// Initializes a new FunctionInitializingEventArgs object.
			/// </summary>
			/// <param name="function">The function that will be applied to the operands in the pane.</param>
			/// <param name="formulaProvider">Provides the functions and operands to bind to controls.</param>
			public FunctionInitializingEventArgs( UltraCalcFunction function, IFormulaProvider formulaProvider )
		{
			// No null checks are made, so Function and FormulaProvider return exactly what the
			// caller passed in, including null.
			this.function = function;
			this.formulaProvider = formulaProvider;
		}
		#endregion Constructor

			#region Properties

			/// <summary>
			/// The function that will be applied to the operands in the pane.
			/// </summary>
			public UltraCalcFunction	Function
		{
			get
			{
				return this.function;
			}
		}

		/// <summary>
		/// Provides all of the operands and functions that are available to this component.
		/// </summary>
		public IFormulaProvider	FormulaProvider
		{
			get
			{
				return this.formulaProvider;
			}
		}
		#endregion Properties
	}
}
