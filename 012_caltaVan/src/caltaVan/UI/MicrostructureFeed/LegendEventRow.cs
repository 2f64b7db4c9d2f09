using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace caltaVan.UI.MicrostructureFeed {
	/// <summary>
	/// Record to hold event family information for legend display.
	/// Carries event metadata such as icon, name, description, and intention hint.
	/// </summary>
	public sealed record LegendEventRow(
		FeedEventType Type,
		ImageSource IconImage,
		string Name,
		string Description,
		string IntentionHint,
		IReadOnlyList<FormulaToken> FormulaTokens);
}
