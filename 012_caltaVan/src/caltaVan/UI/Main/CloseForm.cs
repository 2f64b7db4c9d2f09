/*
 * Dialog asking whether to save the current layout; its Yes, No and Cancel buttons close it,
 * returning the matching DialogResult.
 */
using System.Windows.Forms;
using caltaVan.Forms;

namespace caltaVan.UI.Main
{
	public partial class CloseForm : BaseForm
	{
		public CloseForm()
		{
			InitializeComponent();
			this.SetZPFormSize(new System.Drawing.Size(286, 118));
		}

		public override void OnAfterSetColorsOnControls() {}

		private void ultraButton1_Click(
			object sender,
			System.EventArgs e)
		{
		}
	}
}
