/*
 * Maps panel names to the hosted views shown in layout panels. Resolve first uses a view stored in
 * the panel's Tag, then looks up the panel's key, which is its Name or else its BindableName.
 * Track stores views under view.PanelName, so a lookup only hits when that matches the panel's
 * key. Track overwrites an existing entry under the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Docking;
using caltaVan.Core.Component;

namespace caltaVan.UI.MainWindow
{
    public sealed class HostedPanelRegistry
    {
        private readonly Dictionary<string, NativeWpfView> _viewsByPanelName = new Dictionary<string, NativeWpfView>(StringComparer.Ordinal);

        public NativeWpfView Resolve(LayoutPanel panel)
        {
            if (panel.Tag is NativeWpfView view)
                return view;

            var key = PanelKey(panel);
            if (!string.IsNullOrEmpty(key) && _viewsByPanelName.TryGetValue(key, out view))
                return view;

            return null;
        }

        public void Track(NativeWpfView view)
        {
            _viewsByPanelName[view.PanelName] = view;
        }

        public void Untrack(NativeWpfView view)
        {
            _viewsByPanelName.Remove(view.PanelName);
        }

        public IReadOnlyCollection<NativeWpfView> Views => _viewsByPanelName.Values;

        /// <summary>
        /// Entries is a copied snapshot, while Views exposes the live value collection.
        /// </summary>
        public IEnumerable<KeyValuePair<string, NativeWpfView>> Entries => _viewsByPanelName.ToList();

        public void Clear()
        {
            _viewsByPanelName.Clear();
        }

        public void DisposeAll()
        {
            // Disposal runs over a copy, and the dictionary is emptied only after every view is
            // disposed.
            foreach (var view in _viewsByPanelName.Values.ToList())
                view.Dispose();
            _viewsByPanelName.Clear();
        }

        public static string PanelKey(LayoutPanel panel)
        {
            if (!string.IsNullOrEmpty(panel.Name))
                return panel.Name;
            if (!string.IsNullOrEmpty(panel.BindableName))
                return panel.BindableName;
            return null;
        }
    }
}
