/*
 * Turns an instrument fundamentals model into labelled text rows grouped by section, and saves and
 * restores whether each section is expanded. ToSectionMetrics picks one section through a switch
 * and formats each model value as text. ToExpandSettings reads one flag per section from Settings,
 * and SerializeExpandSettings writes view-model flags back. Both methods build their keys with
 * AsFundamentalsExpandKey, so a value written by one is found by the other.
 */
using caltaVan.SettingsUtilityTools.Implementation;
using System;
using System.Collections.Generic;
using System.Linq;
using RalvoLio.DataClient.Fundamentals;
using RalvoLioApp.Extensions;
using BaseUtils;
using System.Globalization;

namespace caltaVan.UI.InstrumentFundamentals;

public static class FundamentalsExtensions
{
    /// <summary>
    /// Invariant culture keeps the suffixed number text the same whatever the machine's regional
    /// settings are.
    /// </summary>
    private static readonly CultureInfo _culture = CultureInfo.InvariantCulture;

    /// <summary>
    /// A null model short-circuits each `?.` access. Most rows then fall back to an empty string,
    /// but the three ToPercentageString rows have no fallback and get null Content.
    /// </summary>
    public static SectionViewModel ToSectionMetrics(this InstrumentFundamentalsModel model, FundamentalsSection section)
	{
		// None yields an empty element array, while any section value not listed here yields null,
		// so callers must handle a null result.
		return section switch
		{
			FundamentalsSection.None => new SectionViewModel
			{
				Section = FundamentalsSection.None,
				Elements = Array.Empty<InstrumentElementViewModel>()
			},
			FundamentalsSection.Ownership => new SectionViewModel
			{
				Section = FundamentalsSection.Ownership,
				Elements =
					[
					new() { Label = "Shares Outstanding", Content = model?.SharesOutstanding.ToFormattedStringWithMetricSystemSuffix(_culture) ?? string.Empty },
					new () { Label = "Float", Content = model?.SharesFloat.ToFormattedStringWithMetricSystemSuffix(_culture) ?? string.Empty },
					new() { Label = "Float as % of Shares", Content = model?.FloatPercentage.ToPercentageString() },
					new() { Label = "Institutional Ownership", Content = model?.PercentOwnedByInstitution.ToPercentageString() },
					new() { Label = "Insider Ownership", Content = model?.PercentOwnedByInsider.ToPercentageString() },
					new() { Label = "Short Interest", Content = model?.ShortInterest.ToFormattedStringWithMetricSystemSuffix(_culture) ?? string.Empty },
					new() { Label = "Short Interest Ratio", Content = model?.ShortInterestRatio.ToString() ?? string.Empty },
					new() { Label = "% of Float Shorted", Content = GetShortedFloatPercent(model)  },
					]
			},
			FundamentalsSection.Growth => new SectionViewModel
			{
				Section = FundamentalsSection.Growth,
				Elements =
					[
					new() { Label = "Market Cap", Content = model?.MarketCap.ToFormattedStringWithMetricSystemSuffix(_culture) ?? string.Empty },
					new() { Label = "Revenue (Annual)", Content = model?.Revenue.ToFormattedStringWithMetricSystemSuffixFromMillion(_culture) ?? string.Empty },
					new() { Label = "Revenue Per Share", Content = model?.RevenuePerShare.ToString() ?? string.Empty },
					new() { Label = "Revenue Growth (3Y)", Content = model?.Revenue3Years.ToString() ?? string.Empty },
					new() { Label = "Revenue Growth (5Y)", Content = model?.Revenue5Years.ToString() ?? string.Empty },
					new() { Label = "EPS (TTM)", Content = model?.Eps.ToString() ?? string.Empty },
					new() { Label = "EBIT Margin", Content = model?.EbitMargin.ToString() ?? string.Empty },		
					new() { Label = "Gross Margin", Content = model?.GrossMargin.ToString() ?? string.Empty },
					]
			},
			FundamentalsSection.Valuation => new SectionViewModel
			{
				Section = FundamentalsSection.Valuation,
				Elements =
					[
					new() { Label = "P/E Ratio (TTM)", Content = model?.PeRatio.ToString() ?? string.Empty },
					new() { Label = "P/S Ratio", Content = model?.PriceToSales.ToString() ?? string.Empty },
					new() { Label = "P/B Ratio", Content = model?.PriceToBook.ToString() ?? string.Empty },
					new() { Label = "P/FCF Ratio", Content = model?.PriceToFreeCash.ToString() ?? string.Empty },
					new() { Label = "P/CF", Content = model?.PriceToCashFlow.ToString() ?? string.Empty },
					]
			},
			FundamentalsSection.Return => new SectionViewModel
			{
				Section = FundamentalsSection.Return,
				Elements =
					[
					new() { Label = "ROE", Content = model?.ReturnOnEquity.ToString() ?? string.Empty },
					new() { Label = "ROA", Content = model?.ReturnOnAssets.ToString() ?? string.Empty },
					new() { Label = "ROC", Content = model?.ReturnOnCapital.ToString() ?? string.Empty },
					]
			},
			FundamentalsSection.Liquidity => new SectionViewModel
			{
				Section = FundamentalsSection.Liquidity,
				Elements =
					[
                        new() { Label = "Quick Ratio", Content = model?.QuickRatio.ToString() ?? string.Empty },
				    ]
			},
			FundamentalsSection.Dividends => new SectionViewModel
			{
				Section = FundamentalsSection.Dividends,
				Elements =
					[
					new() { Label = "Div Rate (Annual)", Content = model?.DividendRate.ToString() ?? string.Empty },
					new() { Label = "Div Yield (Fwd)", Content = model?.ForwardDividendYield.ToString() ?? string.Empty },
					new() { Label = "Div Yield (Trail)", Content = model?.TrailingDividendYield.ToString() ?? string.Empty },
					]
			},
			_ => null
		};
	}

	/// <summary>
	/// Computes short interest divided by float through MathUtils.SafeDiv, converts the result to
	/// decimal and formats it as a percentage. For example, 2,000,000 shares shorted against a
	/// 40,000,000 float gives a ratio of 0.05.
	/// </summary>
	private static string GetShortedFloatPercent(InstrumentFundamentalsModel model)
	{
		if (model is not null)
		{
			// ShortInterest is cast to long before the division, so any fractional part is dropped
			// first.
			return ((decimal)MathUtils.SafeDiv((long)model.ShortInterest, model.SharesFloat)).ToFormattedPercentageValue();
		}

		return string.Empty;
    }

	/// <summary>
	/// Ownership becomes "Ownership.Expand". Changing this format would stop previously saved
	/// states from being found, because both reading and writing use it.
	/// </summary>
	private static string AsFundamentalsExpandKey(this FundamentalsSection section) {
		return $"{section}.Expand";
	}

	/// <summary>
	/// Yields one tuple for every FundamentalsSection value, including None. defaultValue is passed
	/// to GetPreference for each key. ToList reads all preferences immediately rather than each
	/// time the result is enumerated.
	/// </summary>
	public static IReadOnlyCollection<(FundamentalsSection Section, bool IsExpanded)> ToExpandSettings(
        this Settings settings,
        bool defaultValue = true) {
        ArgumentNullException.ThrowIfNull(settings);

        return Enum.GetValues<FundamentalsSection>()
            .Select(section => (
                Section: section,
                IsExpanded: settings.GetPreference(section.AsFundamentalsExpandKey(), defaultValue)))
            .ToList();
    }

    public static void SerializeExpandSettings(
        this IEnumerable<SectionViewModel> sections,
        Settings settings) {
        ArgumentNullException.ThrowIfNull(sections);
        ArgumentNullException.ThrowIfNull(settings);

        // Only the sections present in the sequence are written, each under the same key format
        // that ToExpandSettings reads.
        foreach (SectionViewModel viewModel in sections) {
            settings.ApplyPreference(viewModel.Section.AsFundamentalsExpandKey(), viewModel.IsExpanded);
        }
    }
}
