using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;

namespace caltaVan.Forms
{
    /// <summary>
    /// The window chrome every window shares: a panel filling the window that the window's own
    /// controls go into, and the toolbars manager of its title bar tools.
    /// </summary>
    public partial class BaseForm
    {
        private IContainer _chromeComponents;

        /// <summary>Fills the window; windows put their controls into its client area.</summary>
        protected UltraPanel BaseForm_Fill_Panel;

        protected UltraToolbarsManager ultraToolbarsManager;

        /// <summary>The toolbars manager of the window's tools; null for windows without tools.</summary>
        public virtual UltraToolbarsManager ToolbarsManager => ultraToolbarsManager;

        /// <summary>Adds the window's own tools to the toolbars; windows with tools override it.</summary>
        protected virtual void DoCreateAndInitializeToolsForToolbars()
        {
        }

        partial void InitializeChrome()
        {
            _chromeComponents = new Container();
            BaseForm_Fill_Panel = new UltraPanel();
            ultraToolbarsManager = new UltraToolbarsManager(_chromeComponents);
            ((ISupportInitialize)ultraToolbarsManager).BeginInit();
            BaseForm_Fill_Panel.SuspendLayout();
            SuspendLayout();

            ultraToolbarsManager.DockWithinContainer = this;

            BaseForm_Fill_Panel.Dock = DockStyle.Fill;
            BaseForm_Fill_Panel.Name = nameof(BaseForm_Fill_Panel);
            Controls.Add(BaseForm_Fill_Panel);

            ((ISupportInitialize)ultraToolbarsManager).EndInit();
            BaseForm_Fill_Panel.ResumeLayout(false);
            ResumeLayout(false);

            // The window's tools are made once it is loaded, after its own constructor has run.
            Load += (_, _) => DoCreateAndInitializeToolsForToolbars();
        }

        partial void DisposeChrome()
        {
            _chromeComponents?.Dispose();
            _chromeComponents = null;
        }
    }
}
