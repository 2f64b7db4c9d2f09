/*
 * Lists the *.tslist files of a folder in a one-column grid of buttons and lets a host react when
 * one is clicked. The constructor binds an in-memory table to the grid, initGridView refills that
 * table from disk, and a click on a row's button cell reads that row's text and passes it to
 * LoadWatchList subscribers.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace caltaVan.UserControls
{
    public partial class FastLoadWatchListUserControl : UserControl
    {
        #region Variables

        private DataTable dtFiles;

        #endregion

        #region Events

        public event LoadWatchListHandler LoadWatchList;
        public delegate void LoadWatchListHandler(object sender, String file);
        private void OnLoadWatchList(String file)
        {
            if (LoadWatchList != null)
                LoadWatchList(this, file);
        }

        #endregion

        #region Constructor

        public FastLoadWatchListUserControl()
        {
            InitializeComponent();
            
            // The column name matches the key of the designer's grid column, so bound rows show up
            // in that button column.
            dtFiles = new DataTable("Files");
            dtFiles.Columns.Add("FileName", typeof(string));
            ugvWatchListFiles.DataSource = dtFiles;
            ugvWatchListFiles.DataBind();
        }

        #endregion

        #region Public Methods

        public void initGridView(String dirName)
        {
            try
            {
                if (Directory.Exists(dirName))
                {
                    // Rows are cleared only when the folder exists, so for a missing folder the
                    // earlier list stays. Any exception from the file system is written to trace
                    // output and swallowed, and callers get no error.
                    dtFiles.Clear();
                    var MyDir = new DirectoryInfo(dirName);
                    var WatchListFiles = MyDir.GetFiles("*.tslist");

                    if (WatchListFiles != null)
                    {
                        for (int i = 0; i < WatchListFiles.Length; i++)
                        {
                            DataRow rW = dtFiles.NewRow();
                            rW["FileName"] = WatchListFiles[i];
                            dtFiles.Rows.Add(rW);
                        }
                    }
                }
            }
            catch (Exception ex) { Trace.WriteLine(ex); }
        }

        #endregion

        #region Event Handlers
		#region ugvWatchListFiles

		private void ugvWatchListFiles_ClickCellButton(object sender, CellEventArgs e)
		{
            if(e.Cell.Row.Index >= 0)
            {
                String file = this.ugvWatchListFiles.DisplayLayout.Rows[e.Cell.Row.Index].Cells[0].Text;
                OnLoadWatchList(file);
            }          
		}
		#endregion
		#endregion
    }
}
