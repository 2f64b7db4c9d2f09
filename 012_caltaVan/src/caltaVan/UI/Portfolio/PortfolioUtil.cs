using System;
using System.Collections.Generic;
using System.Linq;
using caltaVan.Entities;
using RalvoLio.Controls;

namespace caltaVan.UI.Portfolio;

/// <summary>Helpers of the Portfolio windows.</summary>
public static class PortfolioUtil
{
    /// <summary>
    /// One color setting per value of the colors enum (e.g. <c>OrdersPositionColorsEnum</c>), named
    /// by the value and identified by it (its saved keys are the value's name), at the grid's
    /// default colors.
    /// </summary>
    public static List<SetupColor> GetDefaultColors(Type colorsEnum) =>
        Enum.GetValues(colorsEnum).Cast<object>()
            .Select(value => new SetupColor(value.ToString(), GlobalOptions.ControlForeColor, GlobalOptions.GridRowColor, value))
            .ToList();
}
