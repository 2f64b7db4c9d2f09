/*
 * Lazily creates one chart debug form and toggles whether it is shown, forwarding chart mouse
 * events to it once it exists. The single shared handler is built in the static constructor and
 * owns the form for the rest of the process. Mouse events that arrive before the form is first
 * created are dropped.
 */
using CybeVio;
using CybeVio.WinControl;
using System.Windows.Forms;

namespace caltaVan.UI.CybeVio
{
    public class ChartDebugFormHandler : IChartDebugFormHandler
    {
        public static IChartDebugFormHandler SingleInstance { get; }

        private ChartDebugFormHandler() { }

        static ChartDebugFormHandler() { SingleInstance = new ChartDebugFormHandler(); }

        private ChartDebugForm Form { get; set; }

        void IChartDebugFormHandler.ToggleDebugForm(bool visible, Chart chart)
        {
            // With no form yet, a false request returns without creating one. A true request
            // creates it, and the new form is then shown below because it starts hidden.
            if (Form == null)
            {
                if (visible)
                {
                    Form = new ChartDebugForm();
                }
                else
                {
                    return;
                }
            }
            // The chart is reassigned on every call, including calls that hide the form.
            Form.Chart = chart;
            // Once the form exists, the visible argument is ignored and each call flips the
            // current state.
            if (Form.Visible)
            {
                Form.Hide();
            }
            else
            {
                Form.Show();
            }
        }

        /// <summary>
        /// Reports false until the form is first created.
        /// </summary>
        bool IChartDebugFormHandler.Visible => Form?.Visible ?? false;

        void IChartDebugFormHandler.OnChartMouseDown(ChartControl.ChartObject selectedChartObject, ChartControl.ChartPartHit hit
            , ChartControl.ChartBand currentBand, MouseEventArgs mouseEventArgs)
        { Form?.OnChartMouseDown(selectedChartObject, hit, currentBand, mouseEventArgs); }

        void IChartDebugFormHandler.OnChartMouseMove(ChartControl.ChartObject selectedChartObject, ChartControl.ChartPartHit hit
            , ChartControl.ChartBand currentBand, MouseEventArgs mouseEventArgs)
        { Form?.OnChartMouseMove(selectedChartObject, hit, currentBand, mouseEventArgs); }
    }
}
