/*
 * Raises every BindingSource notification through the SynchronizationContext captured when the
 * instance is built, so a list or position change made on a worker thread reaches bound controls
 * on that context's thread. Nine overrides share one shape: if a context exists, the base handler
 * runs inside a delegate passed to it, otherwise it runs directly on the calling thread. Only
 * OnAddingNew waits for its handlers; the rest queue them and return. Any exception from the base
 * call is caught and logged as a warning in both branches.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace caltaVan.UI.BindingSource {
	/// <summary>
	/// A BindingSource that is safe to change from a non-UI thread.
	/// All it does is to post any change notification to the UI Thread.
	/// </summary>
	public class SyncBindingSource : System.Windows.Forms.BindingSource {
		/// <summary>
		/// Read once, by the field initializer, on whatever thread constructs the instance; when
		/// that thread has no context this stays null and every notification runs on the thread
		/// that raised it.
		/// </summary>
		readonly SynchronizationContext? _syncContext = SynchronizationContext.Current; // This should be UI thread.

		/// <summary>
		/// Every override follows one pattern: hand off to the captured context when there is one,
		/// otherwise call the base directly. Either way, handler exceptions are logged as warnings
		/// rather than rethrown.
		/// </summary>
		protected override void OnListChanged(ListChangedEventArgs e) {
			if (_syncContext != null) {
				// Post returns before handlers run, so a handler sees the list as it is when the
				// delegate executes, which may already differ from the change that e describes.
				_syncContext.Post(_ => {
					// The catch sits inside the delegate so that a handler's exception is logged
					// rather than escaping into the context's dispatch of queued work.
					try { base.OnListChanged(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnListChanged), ex.ToString(), true); }
				}, null);
			}
			else {
				// With no captured context, handlers run synchronously on the caller's thread.
				try { base.OnListChanged(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnListChanged), ex.ToString(), true); }
			}
		}
		/// <summary>
		/// Unlike the other overrides, handlers run synchronously on the context, so a supplied
		/// new object is in place before AddNew reads it.
		/// </summary>
		protected override void OnAddingNew(AddingNewEventArgs e) {
			if (_syncContext != null) {
				_syncContext.Send(_ => {
					// The catch stays inside the Send delegate, so a failing handler is logged and
					// AddNew carries on with whatever e holds.
					try { base.OnAddingNew(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnAddingNew), ex.ToString(), true); }
				}, null);
			}
			else {
				try { base.OnAddingNew(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnAddingNew), ex.ToString(), true); }
			}
		}
		/// <summary>
		/// Swapping the data source is queued like a list change, so bound controls pick up the new
		/// source later on the context thread.
		/// </summary>
		protected override void OnDataSourceChanged(EventArgs e) {
			if (_syncContext != null) {
				_syncContext.Post(_ => {
					try { base.OnDataSourceChanged(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnDataSourceChanged), ex.ToString(), true); }
				}, null);
			}
			else {
				try { base.OnDataSourceChanged(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnDataSourceChanged), ex.ToString(), true); }
			}
		}
		protected override void OnCurrentItemChanged(EventArgs e) {
			if (_syncContext != null) {
				_syncContext.Post(_ => {
					try { base.OnCurrentItemChanged(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnCurrentItemChanged), ex.ToString(), true); }
				}, null);
			}
			else {
				try { base.OnCurrentItemChanged(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnCurrentItemChanged), ex.ToString(), true); }
			}
		}
		/// <summary>
		/// Binding results arrive after the binding operation has already returned.
		/// </summary>
		protected override void OnBindingComplete(BindingCompleteEventArgs e) {
			if (_syncContext != null) {
				_syncContext.Post(_ => {
					try { base.OnBindingComplete(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnBindingComplete), ex.ToString(), true); }
				}, null);
			}
			else {
				try { base.OnBindingComplete(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnBindingComplete), ex.ToString(), true); }
			}
		}
		protected override void OnCurrentChanged(EventArgs e) {
			if (_syncContext != null) {
				_syncContext.Post(_ => {
					try { base.OnCurrentChanged(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnCurrentChanged), ex.ToString(), true); }
				}, null);
			}
			else {
				try { base.OnCurrentChanged(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnCurrentChanged), ex.ToString(), true); }
			}
		}
		/// <summary>
		/// Position and current-item notifications are posted separately, each as its own delegate.
		/// </summary>
		protected override void OnPositionChanged(EventArgs e) {
			if (_syncContext != null) {
				_syncContext.Post(_ => {
					try { base.OnPositionChanged(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnPositionChanged), ex.ToString(), true); }
				}, null);
			}
			else {
				try { base.OnPositionChanged(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnPositionChanged), ex.ToString(), true); }
			}
		}
		/// <summary>
		/// Data errors from handlers are logged rather than rethrown, as in every other override.
		/// </summary>
		protected override void OnDataError(BindingManagerDataErrorEventArgs e) {
			if (_syncContext != null) {
				_syncContext.Post(_ => {
					try { base.OnDataError(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnDataError), ex.ToString(), true); }
				}, null);
			}
			else {
				try { base.OnDataError(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnDataError), ex.ToString(), true); }
			}
		}
		/// <summary>
		/// Like the others, a null context means this runs inline on the calling thread.
		/// </summary>
		protected override void OnDataMemberChanged(EventArgs e) {
			if (_syncContext != null) {
				_syncContext.Post(_ => {
					try { base.OnDataMemberChanged(e); }
					catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnDataMemberChanged), ex.ToString(), true); }
				}, null);
			}
			else {
				try { base.OnDataMemberChanged(e); }
				catch (Exception ex) { BaseUtils.Logging.Log("Warning", nameof(OnDataMemberChanged), ex.ToString(), true); }
			}
		}
	}
}
