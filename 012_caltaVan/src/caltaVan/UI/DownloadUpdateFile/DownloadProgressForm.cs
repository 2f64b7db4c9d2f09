/*
 * Shows a fixed-size, screen-centred window titled "Downloading...." with a single progress bar.
 * The constructor builds it, loading the icon from the form's embedded resources.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace caltaVan.UI.DownloadUpdateFile {

    public class DownloadProgressForm: Form {

		#region Constructors

		public DownloadProgressForm() {
        	InitializeComponent();
		}

		#endregion

		#region Other

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DownloadProgressForm));
            prbDownload = new ProgressBar();
			SuspendLayout();
            // 
            // prbDownload
            // 
            prbDownload.Location = new System.Drawing.Point(12, 12);
            prbDownload.Name = "prbDownload";
            prbDownload.Size = new System.Drawing.Size(553, 23);
            prbDownload.TabIndex = 0;
            // 
            // DownloadProgressForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(577, 45);
            Controls.Add(prbDownload);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DownloadProgressForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Downloading....";
			ResumeLayout(false);
		}

		#endregion

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ProgressBar prbDownload;

	}

}
