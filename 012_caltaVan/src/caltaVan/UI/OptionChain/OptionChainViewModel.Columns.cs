/*
 * Decides which option-chain columns appear, and in what order, on the call and put sides. Each
 * MontageColumns preset maps to a Layout that holds a call order and a put order; mirrored presets
 * use the reversed call order for puts. CreateCallColumns and CreatePutColumns pass a layout and
 * the set of visible metrics through OrderMetrics. Each resulting metric becomes an
 * OptionChainColumnDescriptor by mapping it to a node field, header text, display kind and the
 * layout stored under that field name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtils.Extensions;
using caltaVan.Core.Columns;
using caltaVan.UI.Enums;

namespace caltaVan.UI.OptionChain;

internal static class OptionChainColumnLayouts
{
    /// <summary>
    /// The seven quote metrics, used both as a preset and as the first half of AllMetrics.
    /// </summary>
    public static readonly OptionChainColumnMetric[] QuoteMetrics =
    [
        OptionChainColumnMetric.Bid,
        OptionChainColumnMetric.Ask,
        OptionChainColumnMetric.Last,
        OptionChainColumnMetric.High,
        OptionChainColumnMetric.Low,
        OptionChainColumnMetric.Change,
        OptionChainColumnMetric.Volume
    ];

    /// <summary>
    /// The six Greek metrics, IV included, which form the second half of AllMetrics.
    /// </summary>
    public static readonly OptionChainColumnMetric[] GreekMetrics =
    [
        OptionChainColumnMetric.Delta,
        OptionChainColumnMetric.Gamma,
        OptionChainColumnMetric.Vega,
        OptionChainColumnMetric.Theta,
        OptionChainColumnMetric.Rho,
        OptionChainColumnMetric.Iv
    ];

	/// <summary>
	/// Canonical order of all 13 metrics, quotes first and then Greeks. OrderMetrics appends
	/// visible metrics missing from a preset in this order.
	/// </summary>
	public static readonly OptionChainColumnMetric[] AllMetrics = [.. QuoteMetrics, .. GreekMetrics];
	
	private static readonly OptionChainColumnMetric[] FullViewCallColumns = [
		OptionChainColumnMetric.Bid,
		OptionChainColumnMetric.Ask,
		OptionChainColumnMetric.Last,
		OptionChainColumnMetric.High,
		OptionChainColumnMetric.Low,
		OptionChainColumnMetric.Change,
		OptionChainColumnMetric.Volume,
		OptionChainColumnMetric.Delta,
		OptionChainColumnMetric.Gamma,
		OptionChainColumnMetric.Vega,
		OptionChainColumnMetric.Theta,
		OptionChainColumnMetric.Rho,
		OptionChainColumnMetric.Iv
	];

	/// <summary>
	/// Same metrics as FullViewCallColumns, but with Volume before Change.
	/// </summary>
	private static readonly OptionChainColumnMetric[] FullViewMirroredCallColumns = [
		OptionChainColumnMetric.Bid,
		OptionChainColumnMetric.Ask,
		OptionChainColumnMetric.Last,
		OptionChainColumnMetric.High,
		OptionChainColumnMetric.Low,
		OptionChainColumnMetric.Volume,
		OptionChainColumnMetric.Change,
		OptionChainColumnMetric.Delta,
		OptionChainColumnMetric.Gamma,
		OptionChainColumnMetric.Vega,
		OptionChainColumnMetric.Theta,
		OptionChainColumnMetric.Rho,
		OptionChainColumnMetric.Iv
	];
	/// <summary>
	/// Bid and Ask followed by the Greeks and IV, without the other quote metrics.
	/// </summary>
	private static readonly OptionChainColumnMetric[] GreeksCallColumns = [
		OptionChainColumnMetric.Bid,
		OptionChainColumnMetric.Ask,
		OptionChainColumnMetric.Delta,
		OptionChainColumnMetric.Gamma,
		OptionChainColumnMetric.Vega,
		OptionChainColumnMetric.Theta,
		OptionChainColumnMetric.Rho,
		OptionChainColumnMetric.Iv
	];	
	/// <summary>
	/// Only these five MontageColumns values have a layout of their own; any other value falls back
	/// through LayoutFor.
	/// </summary>
	private static readonly Dictionary<MontageColumns, Layout> Layouts = new()
	{
		[MontageColumns.FullViewAIO] = Layout.FromCallColumns(FullViewCallColumns, false),
		[MontageColumns.FullViewAIOMirrored] = Layout.FromCallColumns(FullViewMirroredCallColumns, true),
		[MontageColumns.BidAskLastChange] = Layout.FromCallColumns(QuoteMetrics, false),
		[MontageColumns.DeltaGammaThetaVega] = Layout.FromCallColumns(GreeksCallColumns, false),
		[MontageColumns.DeltaGammaThetaVegaMirrored] = Layout.FromCallColumns(GreeksCallColumns, true),
	};
	
	/// <summary>
	/// Mirrored also tells CreatePutColumns to reverse the extras.
	/// </summary>
	internal readonly record struct Layout(
		OptionChainColumnMetric[] CallColumns,
		OptionChainColumnMetric[] PutColumns,
		bool Mirrored = false)
	{
		public static Layout FromCallColumns(OptionChainColumnMetric[] callColumns, bool mirrored)
		{
			// Unmirrored layouts use the same array for both sides.
			if (!mirrored)
			{
				return new(callColumns, callColumns, false);
			}

			// Copying before reversing keeps the static array in call order. For example, the
			// mirrored Greeks preset gets puts Iv, Rho, Theta, Vega, Gamma, Delta, Ask, Bid.
			var putColumns = callColumns.ToArray();
			Array.Reverse(putColumns);

			return new(callColumns, putColumns, true);
		}
	}
	
	public static Layout LayoutFor(this MontageColumns montageColumns)
	{
		// Unlisted presets get the full-view layout instead of throwing.
		return Layouts.TryGetValue(montageColumns, out var layout)
			? layout
			: Layouts[MontageColumns.FullViewAIO];
	}

	public static IReadOnlyList<OptionChainColumnDescriptor> CreateCallColumns(this Layout layout,
		IReadOnlySet<OptionChainColumnMetric> visibleMetrics,
		ColumnDefinitionViewModel columnDefinition)
	{
		// Call-side extras keep canonical order and are never reversed.
		return OrderMetrics(layout.CallColumns, visibleMetrics)
			.Select(m => m.CreateDescriptor(isCall: true, columnDefinition))
			.ToReadOnlyList();
	}

	/// <summary>
	/// Builds the put-side columns. For mirrored layouts the metrics outside the
	/// preset are reversed so the put side mirrors the call side.
	/// </summary>
	public static IReadOnlyList<OptionChainColumnDescriptor> CreatePutColumns(this Layout layout,
		IReadOnlySet<OptionChainColumnMetric> visibleMetrics,
		ColumnDefinitionViewModel columnDefinition)
	{
		// Example for mirrored Greeks with visible {Bid, Delta, Volume, Last}: the preset yields
		// Delta, Bid. The extras in canonical order are Last, Volume, reversed to Volume, Last.
		// The result is Delta, Bid, Volume, Last.
		return OrderMetrics(layout.PutColumns, visibleMetrics, reverseExtras: layout.Mirrored)
			.Select(m => m.CreateDescriptor(isCall: false, columnDefinition))
			.ToArray();
	}

	/// <summary>
	/// Orders visible metrics for column placement. Entries of
	/// <paramref name="preferredOrder"/> come first in their own order. Visible
	/// metrics outside that preset follow in canonical order, reversed when
	/// <paramref name="reverseExtras"/> is set.
	/// </summary>
	public static IReadOnlyList<OptionChainColumnMetric> OrderMetrics(
		IReadOnlyList<OptionChainColumnMetric> preferredOrder,
		IReadOnlySet<OptionChainColumnMetric> visibleMetrics,
		bool reverseExtras = false)
	{
		// seen drops duplicates within preferredOrder and stops extras from repeating a preset
		// metric. Because of the short-circuit, seen.Add runs only for visible metrics.
		var seen = new HashSet<OptionChainColumnMetric>();
		// The filter fills seen as it runs, so result must be fully evaluated by ToList before the
		// extras query reads seen.
		var result = preferredOrder
			.Where(metric => visibleMetrics.Contains(metric) && seen.Add(metric))
			.ToList();
		var extras = AllMetrics
			.Where(metric => visibleMetrics.Contains(metric) && seen.Add(metric))
			.ToList();
		if (reverseExtras)
		{
			extras.Reverse();
		}
		result.AddRange(extras);
		return result;
	}

	/// <summary>
	/// Public access to the private header mapping.
	/// </summary>
	public static string GetHeader(this OptionChainColumnMetric metric) => metric.ToHeader();

	private static OptionChainColumnDescriptor CreateDescriptor(this OptionChainColumnMetric metric,
		bool isCall,
		ColumnDefinitionViewModel columnDefinition)
	{
		// The side picks the call or put node property, and that same field name keys the layout
		// lookup in the column definition.
		var fieldName = isCall ? metric.ToCallField() : metric.ToPutField();

		return new OptionChainColumnDescriptor
		{
			FieldName = fieldName,
			Header = metric.ToHeader(),
			Kind = metric.ToKind(isCall),
			Layout = columnDefinition.ColumnByField(fieldName)
		};
	}

	/// <summary>
	/// Throws for any value outside the 13 defined metrics.
	/// </summary>
	private static string ToHeader(this OptionChainColumnMetric metric)
	{
		return metric switch
		{
			OptionChainColumnMetric.Bid => "Bid",
			OptionChainColumnMetric.Ask => "Ask",
			OptionChainColumnMetric.Last => "Last",
			OptionChainColumnMetric.High => "High",
			OptionChainColumnMetric.Low => "Low",
			OptionChainColumnMetric.Change => "Change",
			OptionChainColumnMetric.Volume => "Volume",
			OptionChainColumnMetric.Delta => "Delta",
			OptionChainColumnMetric.Gamma => "Gamma",
			OptionChainColumnMetric.Vega => "Vega",
			OptionChainColumnMetric.Theta => "Theta",
			OptionChainColumnMetric.Rho => "Rho",
			OptionChainColumnMetric.Iv => "IV",
			_ => throw new ArgumentOutOfRangeException(nameof(metric), metric, null)
		};
	}

	/// <summary>
	/// Only bid, ask, last and volume get their own kinds. High, low and change fall into the decimal
	/// kind along with the Greeks.
	/// </summary>
	private static OptionChainColumnKind ToKind(this OptionChainColumnMetric metric, bool isCall)
	{
		// Unlike the other mappings, this one never throws: any unlisted value, including an
		// undefined one, becomes the decimal kind for its side.
		return metric switch
		{
			OptionChainColumnMetric.Bid => isCall ? OptionChainColumnKind.CallBid : OptionChainColumnKind.PutBid,
			OptionChainColumnMetric.Ask => isCall ? OptionChainColumnKind.CallAsk : OptionChainColumnKind.PutAsk,
			OptionChainColumnMetric.Last => isCall ? OptionChainColumnKind.CallLast : OptionChainColumnKind.PutLast,
			OptionChainColumnMetric.Volume => isCall ? OptionChainColumnKind.CallInteger : OptionChainColumnKind.PutInteger,
			_ => isCall ? OptionChainColumnKind.CallDecimal : OptionChainColumnKind.PutDecimal
		};
	}

	public static string ToCallField(this OptionChainColumnMetric metric)
	{
		// nameof ties each field name to an OptionChainNode property, so renaming a property
		// renames the field. Unlisted values throw.
		return metric switch
		{
			OptionChainColumnMetric.Bid => nameof(OptionChainNode.CBid),
			OptionChainColumnMetric.Ask => nameof(OptionChainNode.CAsk),
			OptionChainColumnMetric.Last => nameof(OptionChainNode.CLast),
			OptionChainColumnMetric.High => nameof(OptionChainNode.CHigh),
			OptionChainColumnMetric.Low => nameof(OptionChainNode.CLow),
			OptionChainColumnMetric.Change => nameof(OptionChainNode.CChange),
			OptionChainColumnMetric.Volume => nameof(OptionChainNode.CVolume),
			OptionChainColumnMetric.Delta => nameof(OptionChainNode.CDelta),
			OptionChainColumnMetric.Gamma => nameof(OptionChainNode.CGamma),
			OptionChainColumnMetric.Vega => nameof(OptionChainNode.CVega),
			OptionChainColumnMetric.Theta => nameof(OptionChainNode.CTheta),
			OptionChainColumnMetric.Rho => nameof(OptionChainNode.CRho),
			OptionChainColumnMetric.Iv => nameof(OptionChainNode.CIv),
			_ => throw new ArgumentOutOfRangeException(nameof(metric), metric, null)
		};
	}

	public static string ToPutField(this OptionChainColumnMetric metric)
	{
		// Put-side counterpart of ToCallField, with the same metric coverage and the same throwing
		// default.
		return metric switch
		{
			OptionChainColumnMetric.Bid => nameof(OptionChainNode.PBid),
			OptionChainColumnMetric.Ask => nameof(OptionChainNode.PAsk),
			OptionChainColumnMetric.Last => nameof(OptionChainNode.PLast),
			OptionChainColumnMetric.High => nameof(OptionChainNode.PHigh),
			OptionChainColumnMetric.Low => nameof(OptionChainNode.PLow),
			OptionChainColumnMetric.Change => nameof(OptionChainNode.PChange),
			OptionChainColumnMetric.Volume => nameof(OptionChainNode.PVolume),
			OptionChainColumnMetric.Delta => nameof(OptionChainNode.PDelta),
			OptionChainColumnMetric.Gamma => nameof(OptionChainNode.PGamma),
			OptionChainColumnMetric.Vega => nameof(OptionChainNode.PVega),
			OptionChainColumnMetric.Theta => nameof(OptionChainNode.PTheta),
			OptionChainColumnMetric.Rho => nameof(OptionChainNode.PRho),
			OptionChainColumnMetric.Iv => nameof(OptionChainNode.PIv),
			_ => throw new ArgumentOutOfRangeException(nameof(metric), metric, null)
		};
	}
}
