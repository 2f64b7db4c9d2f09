/*
 * Shows the scanner's modal dialogs: one for naming, and two file pickers for exporting and
 * importing presets. The naming dialog returns a Task and runs the dialog on the UI thread, either
 * directly or by queuing it through DispatcherWrapper when the call comes from another thread. The
 * export and import pickers each remember the last folder the user confirmed, in separate fields,
 * and reopen there. Export builds its suggested file name from the preset name through
 * MakeSafeFileName.
 */
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using caltaVan.Core.Utils;
using caltaVan.UI.Scanner.ViewModels;
using caltaVan.UI.Scanner.Views;

namespace caltaVan.UI.Scanner.Service
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Filter string in WPF format, as pairs of label and pattern separated by '|'. It offers
        /// JSON files first, with an all-files option.
        /// </summary>
        private const string PresetDialogFileFilter = "JSON files (*.json)|*.json|All files (*.*)|*.*";
        /// <summary>
        /// Set only after a confirmed export, and used only while the folder still exists.
        /// </summary>
        private string _lastSaveDialogLocation;
        
        /// <summary>
        /// The returned task completes when the dialog closes. Its result is the entered name on OK
        /// and an empty string otherwise, so callers test for empty rather than null.
        /// </summary>
        public Task<string> ShowNamingDialog(string currentName, string title = "Rename", string okButtonText = "OK", HashSet<string> forbiddenNames = null, bool forbiddenNamesIgnoresCasing = true)
        {  
            var vm = new NamingDialogViewModel
                     {
                         ForbiddenNames = forbiddenNames,
                         ForbiddenNamesIgnoresCasing = forbiddenNamesIgnoresCasing,
                         Name = currentName
                     };
            
            // A null title or button text keeps the view model's own default instead of blanking
            // it.
            if (title != null) { vm.Title = title; }
            if (okButtonText != null) { vm.OkButtonText = okButtonText; }

            // RunContinuationsAsynchronously keeps the caller's await continuation from running
            // inline inside the dialog's Closed handler on the UI thread.
            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            // ShowDialog must run on the UI thread. A background caller gets the task back right
            // away, and the dialog opens when the dispatcher runs the queued call.
            if (DispatcherWrapper.Instance.CheckAccess())
            {
                ShowNamingDialogCore(vm, tcs);
            }
            else
            {
                DispatcherWrapper.Instance.BeginInvoke(() => { ShowNamingDialogCore(vm, tcs);}, nameof(ShowNamingDialog), 36);
            }

            return tcs.Task;
        }

        private static void ShowNamingDialogCore(NamingDialogViewModel vm, TaskCompletionSource<string> tcs)
        {
            var dialog = new NamingDialog { DataContext = vm };
            // DialogResult is null when the window closes without a result being set. "?? false"
            // treats that case as a cancel and yields an empty string. TrySetResult is used so a
            // second completion cannot throw.
            dialog.Closed += (_, _) => { tcs.TrySetResult(dialog.DialogResult ?? false ? vm.Name : string.Empty); };
            dialog.ShowDialog();
        }
        
        /// <summary>
        /// Last folder an import was picked from. It is kept apart from the export folder.
        /// </summary>
        private string _lastOpenPath;
        public string ShowExportPresetDialog(string presetName)
        {
            var saveFileDialog = new SaveFileDialog
                                 {
                                     Filter = PresetDialogFileFilter,
                                     FileName = (MakeSafeFileName(presetName) ?? "scanner-preset") + ".json",
                                     Title = "Export scanner preset",
                                     AddExtension = true
                                 };
            
            if (!string.IsNullOrEmpty(_lastSaveDialogLocation) && Directory.Exists(_lastSaveDialogLocation))
            {
                saveFileDialog.InitialDirectory = _lastSaveDialogLocation;
            }
                
            // ShowDialog returns a nullable bool. GetValueOrDefault turns both null and false into
            // "cancelled", and that path returns null.
            if (saveFileDialog.ShowDialog().GetValueOrDefault())
            {
                _lastSaveDialogLocation = Path.GetDirectoryName(saveFileDialog.FileName);
                return saveFileDialog.FileName;
            }

            return null;
        }

        public string ShowImportPresetDialog()
        {
            var openFileDialog = new OpenFileDialog
                                 {
                                     Filter = PresetDialogFileFilter,
                                     Title = "Import scanner preset",
                                     AddExtension = true
                                 };
            
            if (!string.IsNullOrEmpty(_lastOpenPath) && Directory.Exists(_lastOpenPath))
            {
                openFileDialog.InitialDirectory = _lastOpenPath;
            }
                
            if (openFileDialog.ShowDialog().GetValueOrDefault())
            {
                _lastOpenPath = Path.GetDirectoryName(openFileDialog.FileName);
                return openFileDialog.FileName;
            }

            return null;
        }

        /// <summary>
        /// Returns null for blank input, and also when nothing usable is left after cleaning. The
        /// caller then falls back to "scanner-preset".
        /// </summary>
        private static string MakeSafeFileName(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            var invalidChars = Path.GetInvalidFileNameChars();

            // Runs of invalid characters collapse into one underscore, because RemoveEmptyEntries
            // drops the empty pieces between them. For example, "a//b:c" splits into a, b and c
            // and becomes "a_b_c". A leading or trailing invalid character adds no underscore.
            var finalName = string.Join("_", name.Split(invalidChars, StringSplitOptions.RemoveEmptyEntries));
            // Trailing dots are stripped because Windows does not keep them on file names. For
            // example, "v1..." becomes "v1".
            finalName = finalName.Trim().TrimEnd('.');
            return !string.IsNullOrWhiteSpace(finalName) ? finalName : null;
        }
    }
}
