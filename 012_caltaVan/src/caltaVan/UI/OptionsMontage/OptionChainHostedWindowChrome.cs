/*
 * Gives an options-chain window and its hosted content one shared dark surface colour. The hosted
 * WPF view takes its background from a resource key. The WinForms form, panels and toolbars get a
 * fixed colour.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace caltaVan.UI.OptionsMontage;

internal static class OptionChainHostedWindowChrome
{
	private const string SurfaceBrushKey = "Brushes.Surface.900";

	private static readonly System.Drawing.Color SurfaceDrawing = System.Drawing.Color.FromArgb(255, 34, 34, 34);

	/// <summary>
	/// form and contentPanel are required. The view, element host, fill panel and toolbars manager
	/// are each skipped when null.
	/// </summary>
	public static void Apply(Form form, System.Windows.Forms.Panel contentPanel, System.Windows.Forms.Integration.ElementHost elementHost, FrameworkElement view, UltraToolbarsManager toolbarsManager, Infragistics.Win.Misc.UltraPanel fillPanel = null)
	{
		if (view != null)
		{
			// SetResourceReference binds dynamically, so the view follows later changes to that
			// resource.
			view.SetResourceReference(System.Windows.Controls.Control.BackgroundProperty, SurfaceBrushKey);
		}
		form.BackColor = SurfaceDrawing;
		contentPanel.BackColor = SurfaceDrawing;
		if (elementHost != null)
		{
			elementHost.BackColor = SurfaceDrawing;
		}
		if (fillPanel != null)
		{
			fillPanel.Appearance.BackColor = SurfaceDrawing;
			fillPanel.Appearance.BackColorDisabled = SurfaceDrawing;
		}
		// With no toolbars manager the method ends here, after all the panels are coloured.
		if (toolbarsManager == null)
		{
			return;
		}
		toolbarsManager.DockAreaAppearance.BackColor = SurfaceDrawing;
		ToolbarsCollection.ToolbarEnumerator toolbarEnumerator = toolbarsManager.Toolbars.GetEnumerator();
		try
		{
			while (toolbarEnumerator.MoveNext())
			{
				UltraToolbar current = toolbarEnumerator.Current;
				current.Settings.Appearance.BackColor = SurfaceDrawing;
				current.Settings.Appearance.BorderColor = SurfaceDrawing;
				current.Settings.EditAppearance.BackColor = SurfaceDrawing;
			}
		}
		finally
		{
			// The enumerator is disposed only if it implements IDisposable.
			if (toolbarEnumerator is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
	}
}
