/*
 * Base for objects whose properties are filled on a background thread and observed through change
 * notifications. Subclasses assign values in LoadIcons through SetAndNotify, which posts
 * PropertyChanged to the context captured at construction.
 */
using System;
using System.ComponentModel;
using caltaVan.UI.OptionMontage;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace caltaVan.UI.OptionsMontage {
	public abstract class AsyncIconsProviderBase : INotifyPropertyChanged {
		public event PropertyChangedEventHandler? PropertyChanged;
		/// <summary>
		/// Field initializers run before the constructor body, so this context is captured before
		/// loading starts; with no current context, Post queues to the thread pool.
		/// </summary>
		private readonly SynchronizationContext _syncContext = SynchronizationContext.Current ?? new SynchronizationContext();
        protected AsyncIconsProviderBase() {
            _ = Task.Run(() => {
							try {
								OptionSvgProvider svgProvider = new OptionSvgProvider();
								LoadIcons(svgProvider);
							}
							catch {
								// ignored
							}
			});
        }
		protected abstract void LoadIcons(OptionSvgProvider svgProvider);


		protected void SetAndNotify<T>(ref T field, T value, [CallerMemberName] String propertyName = null!) {
			// Equal values raise no event.
			if (Object.Equals(field, value)) return;
			field = value;
			this.RaisePropertyChanged(propertyName);
		}

		protected void RaisePropertyChanged([CallerMemberName] String propertyName = null!) {
			if (String.IsNullOrEmpty(propertyName)) return;
			// Post is asynchronous, so handlers may run after the setter returns.
			_syncContext.Post(_ => {
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}, null);
		}

	}
}
