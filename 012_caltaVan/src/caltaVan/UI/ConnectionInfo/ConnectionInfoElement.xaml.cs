/*
 * Provides a status-bar control that turns mouse enter, mouse leave and left-button presses into
 * one InteractionRequested event tagged with the kind. It also reports its on-screen bounds so a
 * popup can be anchored to it. The view model is carried as the DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace caltaVan.UI.ConnectionInfo
{
    public sealed class ConnectionInfoInteractionEventArgs : EventArgs
    {
        public ConnectionInfoInteractionKind Kind { get; init; }
    }

    public partial class ConnectionInfoElement : UserControl
    {
        public ConnectionInfoElement()
        {
            InitializeComponent();
            DataContextChanged += (_, _) => ApplyViewModel();
            Loaded += (_, _) => ApplyViewModel();
            MouseEnter += (_, _) => RaiseInteraction(ConnectionInfoInteractionKind.MouseEnter);
            MouseLeave += (_, _) => RaiseInteraction(ConnectionInfoInteractionKind.MouseLeave);
            // Handles the preview event so the press is seen before child controls, and marks it
            // handled so the children do not also process it.
            PreviewMouseLeftButtonDown += (_, e) =>
            {
                RaiseInteraction(ConnectionInfoInteractionKind.Click);
                e.Handled = true;
            };
        }

        public event EventHandler<ConnectionInfoInteractionEventArgs> InteractionRequested;

        public ConnectionInfoElementViewModel ViewModel
        {
            get => DataContext as ConnectionInfoElementViewModel;
            set => DataContext = value;
        }

        public Rect GetAnchorScreenRect()
        {
            // PointToScreen needs the control in a presented visual tree, so an unloaded control
            // returns Rect.Empty instead.
            if (!IsLoaded)
            {
                return Rect.Empty;
            }

            var topLeft = PointToScreen(new Point(0, 0));
            var bottomRight = PointToScreen(new Point(ActualWidth, ActualHeight));
            return new Rect(topLeft, bottomRight);
        }

        private void ApplyViewModel()
        {
            if (ViewModel != null)
            {
                DataContext = ViewModel;
            }
        }

        private void RaiseInteraction(ConnectionInfoInteractionKind kind)
        {
            // With no subscribers the interaction is dropped.
            InteractionRequested?.Invoke(this, new ConnectionInfoInteractionEventArgs { Kind = kind });
        }
    }
}
