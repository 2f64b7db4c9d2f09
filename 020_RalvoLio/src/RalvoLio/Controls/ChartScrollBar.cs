using System;
using System.Windows.Forms;
using BaseUtils.Interfaces;

namespace RalvoLio.Controls
{
    /// <summary>
    /// A chart scroll bar placed on a panel of a WinForms chart; the look comes from the subclass.
    /// </summary>
    public abstract class BaseChartScrollBar : IChartScrollBar
    {
        protected BaseChartScrollBar(Control chart, Panel parent)
        {
            Chart = chart;
            Parent = parent;
        }

        public Control Chart { get; }
        public Panel Parent { get; }

        public abstract bool Visible { get; set; }
        public abstract int Minimum { get; set; }
        public abstract int Maximum { get; set; }
        public abstract int Value { get; set; }
        public abstract int SmallChange { get; set; }
        public abstract int LargeChange { get; set; }

        public abstract void SetOnValueChanged(EventHandler handler);
        public abstract void Invalidate();
    }

    /// <summary>
    /// Makes the scroll bars of WinForms charts; Instance is the factory the program registered.
    /// </summary>
    public abstract class ChartScrollBarFactory
    {
        public static ChartScrollBarFactory Instance { get; protected set; }

        public abstract BaseChartScrollBar CreateScrollBar(Control chart, Panel parent);
    }
}
