/*
 * A price editor built on TZUltraNumericEditor that, when constructed, creates a component
 * container and applies fixed defaults: a dollar symbol, double values from 0 to 9999999.9999 with
 * four decimals, right-aligned text and always-visible spin buttons. Its spin-button override
 * replaces stepping. Percent values move to the next whole number within 0 to 100. Dollar values
 * move by DollarIncrement and are then clamped to MinValue and MaxValue. Dispose releases the
 * container.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using Trader.Common.Extensions;
using static caltaVan.UserControls.TZUltraNumericEditor;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using TextAlignment = Infragistics.Win.TextAlignment;

namespace caltaVan.UserControls;

public class TZPriceControl : TZUltraNumericEditor
{
	private IContainer components;

	public TZPriceControl()
	{
		InitializeComponent();
		// Runs after InitializeComponent, so these defaults are the construction-time state.
		SetDefaults();
	}

	#region INITIALIZE

	void SetDefaults()
	{
		AllowPercent = false;
		Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
		Appearance.TextTrimming = Infragistics.Win.TextTrimming.None;
		Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
		DollarDecimalPrecision = 4;
		Enabled = true;
		FullSelectionOnGotFocus = true;
		MaskInput = @"-nnnnnnn.nnnn";
		MinValue = 0d;
		MaxValue = 9999999.9999;
		NullText = "0.0000";
		NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
		PromptChar = ' ';
		RoundToNearestWholeNumberOnSpinner = false;
		RememberSymbolValue = false;
		ShowSymbolButton = false;
		SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
		SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.WrapAlways;
		Symbol = SymbolEnum.Dollar;
		TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
		UseOsThemes = DefaultableBoolean.False;
	}

	#endregion INITIALIZE

	protected override void OnEditorSpinButtonClicked(Infragistics.Win.UltraWinEditors.SpinButtonClickEventArgs e)
	{
		if (Symbol == SymbolEnum.Percent)
		{
			// Percent stepping lands on whole numbers: 12.4 goes up to 12 + 1 = 13 and 12 goes up
			// to 13, with the result capped at 100.
			decimal percentVal = Convert.ToDecimal(Value);
			decimal percentValToUse = percentVal;

			if (e.ButtonType == Infragistics.Win.UltraWinEditors.SpinButtonItem.NextItem)
			{
				percentValToUse = Math.Floor(percentVal) + 1;
				percentValToUse = Math.Min(percentValToUse, 100);
			}
			else if (e.ButtonType == Infragistics.Win.UltraWinEditors.SpinButtonItem.PreviousItem)
			{
				// Going down uses the ceiling: 12.4 becomes 13 - 1 = 12 and 0.5 becomes 0, never
				// below 0.
				percentValToUse = Math.Ceiling(percentVal) - 1;
				percentValToUse = Math.Max(percentValToUse, 0);
			}

			Value = percentValToUse;

			// Returning here and never calling the base method means the base spin behavior does
			// not run; for symbols other than percent and dollar nothing changes.
			return;
		}

		if (Symbol == SymbolEnum.Dollar)
		{
			decimal dollarVal = Convert.ToDecimal(Value);
			decimal dollarValToUse = dollarVal;

			if (e.ButtonType == Infragistics.Win.UltraWinEditors.SpinButtonItem.NextItem)
			{
				dollarValToUse = ApplySnapUp(dollarVal, DollarIncrement);
			}
			else if (e.ButtonType == Infragistics.Win.UltraWinEditors.SpinButtonItem.PreviousItem)
			{
				// The down step subtracts without snapping, so 10.25 with an increment of 0.10
				// becomes 10.15.
				dollarValToUse = dollarVal - DollarIncrement;
			}

			// Clamping covers both directions, so 0.05 - 0.10 = -0.05 becomes 0 when MinValue is
			// 0.
			dollarValToUse = Math.Max(dollarValToUse, Convert.ToDecimal(MinValue));
			dollarValToUse = Math.Min(dollarValToUse, Convert.ToDecimal(MaxValue));
			Value = dollarValToUse;

			return;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components is not null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new Container();
	}
}
