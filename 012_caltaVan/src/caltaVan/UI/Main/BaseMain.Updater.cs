using System.Diagnostics;
using System.Windows.Forms;

namespace caltaVan.UI.Main
{
    public partial class BaseMain
    {
        /// <summary>The installer the update window prepared; it starts once this window has closed.</summary>
        public Process Updater { get; set; }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            var updater = Updater;
            Updater = null;
            try
            {
                updater?.Start();
            }
            catch (System.Exception ex)
            {
                BaseUtils.Logging.LogException(ex);
            }
        }
    }
}
