/*
 * Signature for code called with the DialogResult and Process once a version update completes.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace caltaVan.UI.VersionUpdate;

public delegate void CompleteProcessingDelegate(DialogResult result, Process process);
