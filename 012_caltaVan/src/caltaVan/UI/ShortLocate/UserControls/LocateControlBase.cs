/*
 * Base control that builds one ShortLocates helper in its constructor and lets derived controls
 * check spin quantity values through ValidateSpinQtyValue, which returns the helper's result
 * unchanged.
 */
using System.Windows.Forms;
using System.ComponentModel;
using caltaVan.UI.Util;

namespace caltaVan.UI.ShortLocate.UserControls
{
	public partial class LocateControlBase : System.Windows.Forms.UserControl
	{
	    private readonly caltaVan.UI.Util.ShortLocates _shortLocates;

		public LocateControlBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            _shortLocates = new caltaVan.UI.Util.ShortLocates();
		}

        protected int ValidateSpinQtyValue(int value)
        {
            return _shortLocates.ValidateSpinQtyValue(value);
        }
	}
}
