using System;
using System.Collections.Generic;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;

namespace caltaVan.UI.CybeVio
{
    /// <summary>
    /// What the chart windows share with the classic chart window (which ships in no part): the
    /// bar sizes of their "Period" menu and the settings new chart windows take as their defaults.
    /// </summary>
    public partial class CybeVioForm
    {
        /// <summary>
        /// The favourite bar sizes: the minute sizes and the day of the toolbar's interval buttons.
        /// </summary>
        public static IReadOnlyList<TimeSpan> ChartIntervals { get; } =
        [
            TimeSpan.FromMinutes(1),
            TimeSpan.FromMinutes(3),
            TimeSpan.FromMinutes(5),
            TimeSpan.FromMinutes(15),
            TimeSpan.FromMinutes(30),
            TimeSpan.FromHours(1),
            TimeSpan.FromDays(1),
        ];

        /// <summary>
        /// The further bar sizes listed under the favourites: the second bars of the chart
        /// service's intervals (BaseChartInterval).
        /// </summary>
        public static IReadOnlyList<TimeSpan> ExtraChartIntervals { get; } =
        [
            TimeSpan.FromSeconds(5),
            TimeSpan.FromSeconds(15),
        ];

        /// <summary>The chart windows' default settings; null until a chart saves them.</summary>
        public static Settings DefaultSettingsForCharts { get; private set; }

        /// <summary>
        /// Takes <paramref name="createFrom"/>'s preferences, layout and colours as the chart
        /// windows' default settings.
        /// </summary>
        public static void SaveDefaultSettingsForCharts(Settings createFrom)
        {
            DefaultSettingsForCharts = new Settings(FormTypeEnum.ChartsWpfForm, true)
            {
                ShowDrawingToolbar = createFrom.ShowDrawingToolbar,
                PreferencesSettings = createFrom.PreferencesSettings,
                LayoutSettings = createFrom.LayoutSettings,
                ColorsSettings = createFrom.ColorsSettings,
            };
        }
    }
}
