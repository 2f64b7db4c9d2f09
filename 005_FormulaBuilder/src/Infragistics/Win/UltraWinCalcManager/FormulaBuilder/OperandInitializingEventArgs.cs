using System;
using System.ComponentModel;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinCalcManager;

namespace Infragistics.Win.UltraWinCalcManager.FormulaBuilder
{

	/// <summary>
	/// Event arguments for the OperandInitializing event of the<see cref="FormulaBuilderDialog"/>.
	/// </summary>
	public class OperandInitializingEventArgs : System.ComponentModel.CancelEventArgs
	{
		#region Private Vars
		/// <summary>
		/// All three fields are set only by the constructor and exposed read-only, so handlers
		/// cannot swap the operand they were asked about.
		/// </summary>
		private string				operandName;
		private object				operandContext;
		private IFormulaProvider	formulaProvider;
		#endregion Private Vars

		#region Constructor

			/// <summary>
			/// Initializes a new OperandInitializingEventArgs object.
			/// </summary>
			/// <param name="operandName">The name that will appear in the pane for this operand.</param>
			/// <param name="operandContext">Object that represents the context for the operand.</param>
			/// <param name="formulaProvider">Contains all of the calculations available in the current UltraCalcManager.</param>
			public OperandInitializingEventArgs( string operandName, object operandContext, IFormulaProvider formulaProvider )
		{
			// Arguments are stored as given, without null checks, so a handler may see a null
			// name, context or provider.
			this.operandName	 = operandName;
			this.operandContext = operandContext;
			this.formulaProvider = formulaProvider;
		}

		#endregion Constructor

			#region Properties

			/// <summary>
			/// Name that will appear in the service pane for the operand.
			/// </summary>
			public string	OperandName
		{
			get
			{
				return this.operandName;
			}
		}

		/// <summary>
		/// Object that contains all of the context for this operand.
		/// </summary>
		public object	OperandContext
		{
			// Typed as object because the context can be any kind of item; handlers must cast it
			// to the type they expect.
			get
			{
				return this.operandContext;
			}
		}

		/// <summary>
		/// The object that implements the IFormulaProvider interface.
		/// Use this to get operand values and potential values.
		/// </summary>
		public IFormulaProvider	FormulaProvider
		{
			get
			{
				return formulaProvider;
			}
		}
		#endregion Properties
	}
}
