/*
 * Relays Level II display settings to subscribers through four events: scale, filter indicator,
 * filter info label text and sublevel size. Each public setter wraps its arguments in an EventArgs
 * object and hands it to a protected virtual raiser. The raiser invokes the event only when a
 * handler is attached, so with no subscriber the value is dropped. setScaleZoom keeps its percent
 * in a field that later setLevelIIScaleValue calls apply, so the zoom has to be set before the
 * values it should affect.
 */
using System;
using caltaVan.DataManager;
using caltaVan.Model;
using caltaVan.Trader200;
using RalvoLio.Models;

namespace caltaVan.Components
{
    public class DataMgr_ComHandler
    {
        public delegate void LevelIIScaleEventHandler(object sender, LevelIIScaleEventEventArgs e);

        public event LevelIIScaleEventHandler LevelIIScaleEvent;

        /// <summary>
        /// Percent added to each scale value; 0 or less leaves values untouched.
        /// </summary>
        private int _levelIIScaleZoomPercent = 0;

        public delegate void LevelIIFilterIndicatorEventHandler(object sender, LevelIIFilterIndicatorEventArgs e);

        public event LevelIIFilterIndicatorEventHandler LevelIIFilterIndicatorEvent;

        public delegate void LevelIIFilterInfoLABELTextEventHandler(object sender, LevelIIFilterInfoLABELTextEventArgs e);

        public event LevelIIFilterInfoLABELTextEventHandler LevelIIFilterInfoLABELTextEvent;

        public delegate void LevelIISublevelSizeEventHandler(object sender, LevelIISublevelSizeEventArgs e);

        public event LevelIISublevelSizeEventHandler LevelIISublevelSizeEvent;
        private int _subLevelSize = 100;

        public void setScaleZoom(int value)
        {
            // The args carry only ScaleZoom; ScaleValue keeps its default 0.
            _levelIIScaleZoomPercent = value;
            onLevelIIScaleEvent(new LevelIIScaleEventEventArgs { ScaleZoom = _levelIIScaleZoomPercent });
        }

        public void setLevelIIScaleValue(int value)
        {
            // Only a positive zoom changes the value, and only then is the 1000 floor applied;
            // otherwise the value passes through as given.
            if (_levelIIScaleZoomPercent > 0)
            {
                // Integer math truncates: 2000 at zoom 25 adds 2000*25/100 = 500 for 2500, and 999
                // at zoom 10 adds 9990/100 = 99 for 1098.
                value = value + (value * _levelIIScaleZoomPercent / 100);
                // Example: 500 at zoom 50 gives 750, which is raised to 1000.
                if (value < 1000) value = 1000;
            }
            // Here ScaleZoom stays 0, so each scale event carries either a zoom or a value.
            onLevelIIScaleEvent(new LevelIIScaleEventEventArgs { ScaleValue = value });
        }

        public void setLevelIIFilterIndicator(string filterType, string indicatorColour, string tooltipText)
        {
            onLevelIIFilterIndicatorEvent(new LevelIIFilterIndicatorEventArgs
            {
                LevelIIFilter = new LevelIIFilter
                {
                    FilterType = filterType,
                    IndicatorColour = indicatorColour,
                    TooltipText = tooltipText
                }
            });
        }

        public void SetLevelIISublevelSize(int levelIISubLevelSize)
        {
            onLevelISublevelSizeEvent(new LevelIISublevelSizeEventArgs { LevelIISubLevelSize = levelIISubLevelSize });
        }

        public void SetLevelIIFilterInfoLABELText(string text)
        {
            onLevelIIFilterInfoLABELTextEvent(new LevelIIFilterInfoLABELTextEventArgs { FilterInfoLABELText = text });
        }

        /// <summary>
        /// Being virtual, each raiser can be overridden by a subclass; the null check skips
        /// delivery when nothing is attached.
        /// </summary>
        protected virtual void onLevelIIScaleEvent(LevelIIScaleEventEventArgs e)
        {
            if (LevelIIScaleEvent != null)
            {
                LevelIIScaleEvent(this, e);
            }
        }

        protected virtual void onLevelIIFilterIndicatorEvent(LevelIIFilterIndicatorEventArgs e)
        {
            if (LevelIIFilterIndicatorEvent != null)
            {
                LevelIIFilterIndicatorEvent(this, e);
            }
        }

        protected virtual void onLevelIIFilterInfoLABELTextEvent(LevelIIFilterInfoLABELTextEventArgs e)
        {
            if (LevelIIFilterInfoLABELTextEvent != null)
            {
                LevelIIFilterInfoLABELTextEvent(this, e);
            }
        }

        protected virtual void onLevelISublevelSizeEvent(LevelIISublevelSizeEventArgs e)
        {
            if (LevelIISublevelSizeEvent != null)
            {
                LevelIISublevelSizeEvent(this, e);
            }
        }
    }
}

/// <summary>
/// Both fields default to 0, and each setter above fills only one of them.
/// </summary>
public class LevelIIScaleEventEventArgs: EventArgs
{
    public int ScaleValue { get; set; } = 0;
    public int ScaleZoom { get; set; } = 0;
}

public class LevelIIFilterIndicatorEventArgs : EventArgs
{
    public LevelIIFilter LevelIIFilter { get; set; }
}

public class LevelIIFilterInfoLABELTextEventArgs : EventArgs
{
    public string FilterInfoLABELText { get; set; }
}

public class LevelIISublevelSizeEventArgs : EventArgs
{
    public int LevelIISubLevelSize { get; set; }
}
