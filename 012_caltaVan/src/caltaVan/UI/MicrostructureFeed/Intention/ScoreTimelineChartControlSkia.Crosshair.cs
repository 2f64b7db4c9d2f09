namespace caltaVan.UI.MicrostructureFeed.Intention;

public sealed partial class ScoreTimelineChartControlSkia
{
    /// <summary>
    /// Drops the crosshair: the shared CrosshairTime (written under the local flag, so linked
    /// charts clear too) and the local horizontal line. Returns early when nothing is shown.
    /// </summary>
    private void ClearCrosshair()
    {
        if (CrosshairTime == null && _crosshairY == null) return;
        _isSettingCrosshairLocally = true;
        try { CrosshairTime = null; }
        finally { _isSettingCrosshairLocally = false; }
        _crosshairY = null;
        Invalidate();
    }
}
