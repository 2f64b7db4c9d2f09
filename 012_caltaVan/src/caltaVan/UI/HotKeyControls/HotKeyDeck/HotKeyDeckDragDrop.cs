/*
 * Runs a mouse-driven drag and drop between a catalog list and a deck of cells, with roles marked
 * by attached properties on WPF elements. Catalog hosts and deck targets get preview mouse
 * handlers that record a pending drag (press point and pressed element) on the host itself. Once
 * the pointer moves past the system drag distance, the pending state is cleared and one static
 * DragSession starts, which captures the mouse on the drag root and shows an outline popup. Class
 * handlers on UIElement, registered from the static constructor, update the popup and cursor while
 * a session exists and finish it on left release. Finishing drops onto a hit-tested cell or
 * removes through a removal zone, while a short click on a deck cell removes that cell's button;
 * the view model's BeginDragOperation and EndDragOperation bracket every session.
 */
using System;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace caltaVan.UI.HotKeyControls.HotKeyDeck;

public static class HotKeyDeckDragDrop {
   /// <summary>
   /// The same delegate instances are used for every AddHandler and RemoveHandler call below, so
   /// each removal names exactly the handler that was added.
   /// </summary>
   private static readonly RoutedEventHandler DragSourceClickHandler = OnDragSourceClick;
   private static readonly MouseButtonEventHandler CatalogMouseDownHandler = OnCatalogMouseDown;
   private static readonly MouseEventHandler CatalogMouseMoveHandler = OnCatalogMouseMove;
   private static readonly MouseButtonEventHandler CatalogMouseUpHandler = OnCatalogMouseUp;
   private static readonly MouseButtonEventHandler DeckTargetMouseDownHandler = OnDeckTargetMouseDown;
   private static readonly MouseEventHandler DeckTargetMouseMoveHandler = OnDeckTargetMouseMove;
   private static readonly MouseEventHandler GlobalMouseMoveHandler = OnGlobalMouseMove;
   private static readonly MouseButtonEventHandler GlobalMouseUpHandler = OnGlobalMouseUp;
   /// <summary>
   /// At most one drag runs at a time in the whole process: StartDrag returns early while this is
   /// set, and CompleteActiveDrag clears it before running any drop logic.
   /// </summary>
   private static DragSession? _activeSession;
   /// <summary>
   /// Guards RegisterGlobalMouseHandlers; it is called only from the static constructor, so the
   /// flag is a second check on top of the runtime's run-once rule.
   /// </summary>
   private static bool _globalHandlersRegistered;

   /// <summary>
   /// Marks the ancestor whose coordinates drive the drag: it takes mouse capture, is hit-tested
   /// for removal zones and cells, and bounds the upward removal-zone search.
   /// </summary>
   public static readonly DependencyProperty IsDragRootProperty = DependencyProperty.RegisterAttached(
      "IsDragRoot", typeof(bool), typeof(HotKeyDeckDragDrop));

   /// <summary>
   /// An enabled element with this flag under the pointer turns a drop from a deck cell into a
   /// removal; for catalog sources the drop there does nothing.
   /// </summary>
   public static readonly DependencyProperty IsRemovalZoneProperty = DependencyProperty.RegisterAttached(
      "IsRemovalZone", typeof(bool), typeof(HotKeyDeckDragDrop));

   /// <summary>
   /// The change callback adds or removes the catalog mouse handlers, and only when the target is
   /// an ItemsControl.
   /// </summary>
   public static readonly DependencyProperty IsCatalogSourceProperty = DependencyProperty.RegisterAttached(
      "IsCatalogSource", typeof(bool), typeof(HotKeyDeckDragDrop), new PropertyMetadata(false, OnIsCatalogSourceChanged));

   /// <summary>
   /// Besides wiring handlers, FindDeckTarget looks for this flag below the drag root to pick the
   /// control whose cells are hit-tested on drop.
   /// </summary>
   public static readonly DependencyProperty IsDeckTargetProperty = DependencyProperty.RegisterAttached(
      "IsDeckTarget", typeof(bool), typeof(HotKeyDeckDragDrop), new PropertyMetadata(false, OnIsDeckTargetChanged));

   /// <summary>
   /// Only an enabled element carrying this flag, whose cell view model holds a button, can start a
   /// drag from the deck.
   /// </summary>
   public static readonly DependencyProperty IsDeckCellProperty = DependencyProperty.RegisterAttached(
      "IsDeckCell", typeof(bool), typeof(HotKeyDeckDragDrop));

   /// <summary>
   /// Lets markup name the manager explicitly; FindViewModel checks it before DataContext at each
   /// ancestor.
   /// </summary>
   public static readonly DependencyProperty ManagerProperty = DependencyProperty.RegisterAttached(
      "Manager", typeof(HotKeyDeckManagerViewModel), typeof(HotKeyDeckDragDrop));

   /// <summary>
   /// Picks the element the outline popup is built from, either the drag source itself or a
   /// descendant; without one the whole source is used.
   /// </summary>
   public static readonly DependencyProperty IsPreviewVisualProperty = DependencyProperty.RegisterAttached(
      "IsPreviewVisual", typeof(bool), typeof(HotKeyDeckDragDrop));

   /// <summary>
   /// Press point stored on the host, in window coordinates from GetPosition(null), so later moves
   /// measured the same way can be compared with it.
   /// </summary>
   private static readonly DependencyProperty DragStartPointProperty = DependencyProperty.RegisterAttached(
      "DragStartPoint", typeof(Point?), typeof(HotKeyDeckDragDrop));

   /// <summary>
   /// Stays set from press until the drag starts or the button is released; FindPendingDragHost
   /// finds hosts only through this value.
   /// </summary>
   private static readonly DependencyProperty PendingDragSourceProperty = DependencyProperty.RegisterAttached(
      "PendingDragSource", typeof(FrameworkElement), typeof(HotKeyDeckDragDrop));

   /// <summary>
   /// Set on the source once a drag really starts, so the one Click that the release over a button
   /// may raise can be swallowed.
   /// </summary>
   private static readonly DependencyProperty SuppressNextClickProperty = DependencyProperty.RegisterAttached(
      "SuppressNextClick", typeof(bool), typeof(HotKeyDeckDragDrop));

   /// <summary>
   /// Stops duplicate deck handlers when EnsureDeckTargetHandlers and the IsDeckTarget callback
   /// both run for the same control.
   /// </summary>
   private static readonly DependencyProperty HandlersRegisteredProperty = DependencyProperty.RegisterAttached(
      "HandlersRegistered", typeof(bool), typeof(HotKeyDeckDragDrop));

   static HotKeyDeckDragDrop() {
      RegisterGlobalMouseHandlers();
   }

   public static bool GetIsDragRoot(DependencyObject obj) => (bool)obj.GetValue(IsDragRootProperty);

   public static void SetIsDragRoot(DependencyObject obj, bool value) => obj.SetValue(IsDragRootProperty, value);

   public static bool GetIsRemovalZone(DependencyObject obj) => (bool)obj.GetValue(IsRemovalZoneProperty);

   public static void SetIsRemovalZone(DependencyObject obj, bool value) => obj.SetValue(IsRemovalZoneProperty, value);

   public static bool GetIsCatalogSource(DependencyObject obj) => (bool)obj.GetValue(IsCatalogSourceProperty);

   public static void SetIsCatalogSource(DependencyObject obj, bool value) => obj.SetValue(IsCatalogSourceProperty, value);

   public static bool GetIsDeckTarget(DependencyObject obj) => (bool)obj.GetValue(IsDeckTargetProperty);

   public static void SetIsDeckTarget(DependencyObject obj, bool value) => obj.SetValue(IsDeckTargetProperty, value);

   public static bool GetIsDeckCell(DependencyObject obj) => (bool)obj.GetValue(IsDeckCellProperty);

   public static void SetIsDeckCell(DependencyObject obj, bool value) => obj.SetValue(IsDeckCellProperty, value);

   public static HotKeyDeckManagerViewModel? GetManager(DependencyObject obj) => (HotKeyDeckManagerViewModel?)obj.GetValue(ManagerProperty);

   public static void SetManager(DependencyObject obj, HotKeyDeckManagerViewModel? value) => obj.SetValue(ManagerProperty, value);

   public static bool GetIsPreviewVisual(DependencyObject obj) => (bool)obj.GetValue(IsPreviewVisualProperty);

   public static void SetIsPreviewVisual(DependencyObject obj, bool value) => obj.SetValue(IsPreviewVisualProperty, value);

   /// <summary>
   /// Idempotent; handledEventsToo makes the host see presses and moves that an inner control
   /// already marked handled.
   /// </summary>
   public static void EnsureDeckTargetHandlers(ItemsControl deckTarget) {
      if ((bool?)deckTarget.GetValue(HandlersRegisteredProperty) == true)
         return;
      deckTarget.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, DeckTargetMouseDownHandler, handledEventsToo: true);
      deckTarget.AddHandler(UIElement.PreviewMouseMoveEvent, DeckTargetMouseMoveHandler, handledEventsToo: true);
      deckTarget.SetValue(HandlersRegisteredProperty, true);
   }

   /// <summary>
   /// Class handlers on UIElement see preview moves and left releases anywhere in the app,
   /// including those routed to the capturing drag root, so the session keeps updating wherever the
   /// pointer goes.
   /// </summary>
   private static void RegisterGlobalMouseHandlers() {
      if (_globalHandlersRegistered)
         return;
      EventManager.RegisterClassHandler(typeof(UIElement), UIElement.PreviewMouseMoveEvent, GlobalMouseMoveHandler, handledEventsToo: true);
      EventManager.RegisterClassHandler(typeof(UIElement), UIElement.PreviewMouseLeftButtonUpEvent, GlobalMouseUpHandler, handledEventsToo: true);
      _globalHandlersRegistered = true;
   }

   private static void OnIsDeckTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      if (d is not ItemsControl deckTarget)
         return;
      if ((bool)e.NewValue) {
         EnsureDeckTargetHandlers(deckTarget);
         return;
      }
      // Removes only what was added, and clears the flag so a later true value wires the handlers
      // again.
      if ((bool?)deckTarget.GetValue(HandlersRegisteredProperty) == true) {
         deckTarget.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, DeckTargetMouseDownHandler);
         deckTarget.RemoveHandler(UIElement.PreviewMouseMoveEvent, DeckTargetMouseMoveHandler);
         deckTarget.ClearValue(HandlersRegisteredProperty);
      }
   }

   /// <summary>
   /// The callback fires only when the value actually changes, so a host never gets the catalog
   /// handlers twice from this property.
   /// </summary>
   private static void OnIsCatalogSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      if (d is not ItemsControl host)
         return;
      if ((bool)e.NewValue) {
         host.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, CatalogMouseDownHandler, handledEventsToo: true);
         host.AddHandler(UIElement.PreviewMouseMoveEvent, CatalogMouseMoveHandler, handledEventsToo: true);
         host.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, CatalogMouseUpHandler, handledEventsToo: true);
      } else {
         host.RemoveHandler(UIElement.PreviewMouseLeftButtonDownEvent, CatalogMouseDownHandler);
         host.RemoveHandler(UIElement.PreviewMouseMoveEvent, CatalogMouseMoveHandler);
         host.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, CatalogMouseUpHandler);
      }
   }

   /// <summary>
   /// Presses on ordinary buttons are left alone so they keep their own click; the event is not
   /// marked handled, so selection and clicks still proceed.
   /// </summary>
   private static void OnCatalogMouseDown(object sender, MouseButtonEventArgs e) {
      if (sender is not ItemsControl host || e.ChangedButton != MouseButton.Left)
         return;
      if (IsInsideButton(e.OriginalSource as DependencyObject, host))
         return;
      FrameworkElement? source = FindCatalogSource(e.OriginalSource as DependencyObject, host);
      if (source == null)
         return;
      // Stores only the pending state; nothing visible happens until TryStartPendingDrag sees
      // enough movement.
      BeginPendingDrag(host, source, e.GetPosition(null));
   }

   private static void OnCatalogMouseMove(object sender, MouseEventArgs e) {
      TryStartPendingDrag(sender as ItemsControl, e);
   }

   private static void OnCatalogMouseUp(object sender, MouseButtonEventArgs e) {
      ClearPendingDrag(sender as UIElement);
   }

   /// <summary>
   /// Unlike the catalog, the press is marked handled so later handlers that skip handled events do
   /// not react; a short click is later treated as removal by OnGlobalMouseUp.
   /// </summary>
   private static void OnDeckTargetMouseDown(object sender, MouseButtonEventArgs e) {
      if (sender is not ItemsControl deckTarget || e.ChangedButton != MouseButton.Left)
         return;
      FrameworkElement? source = FindDeckDragSource(e.OriginalSource as DependencyObject, deckTarget);
      if (source == null)
         return;
      BeginPendingDrag(deckTarget, source, e.GetPosition(null));
      e.Handled = true;
   }

   private static void OnDeckTargetMouseMove(object sender, MouseEventArgs e) {
      TryStartPendingDrag(sender as ItemsControl, e);
   }

   /// <summary>
   /// A Button source gets the click filter so the Click after a finished drag can be consumed.
   /// </summary>
   private static void BeginPendingDrag(UIElement host, FrameworkElement source, Point startPoint) {
      host.SetValue(DragStartPointProperty, startPoint);
      host.SetValue(PendingDragSourceProperty, source);
      if (source is Button button)
         button.AddHandler(ButtonBase.ClickEvent, DragSourceClickHandler, handledEventsToo: true);
   }

   /// <summary>
   /// The drag starts once either axis reaches its system minimum. With minimums of 4 and a press
   /// at (100,100), a move to (103,98) keeps waiting, while (104,100) starts the drag.
   /// </summary>
   private static void TryStartPendingDrag(ItemsControl? host, MouseEventArgs e) {
      if (host == null || e.LeftButton != MouseButtonState.Pressed)
         return;
      if (host.GetValue(PendingDragSourceProperty) is not FrameworkElement source)
         return;
      if (host.GetValue(DragStartPointProperty) is not Point startPoint)
         return;
      Point current = e.GetPosition(null);
      if (Math.Abs(current.X - startPoint.X) < SystemParameters.MinimumHorizontalDragDistance &&
          Math.Abs(current.Y - startPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
         return;
      // The pending state is cleared first so later moves cannot start a second drag;
      // GetPosition(source) gives the grab offset inside the source for the popup.
      ClearPendingDrag(host);
      StartDrag(source, e.GetPosition(source));
      e.Handled = true;
   }

   /// <summary>
   /// Undoes BeginPendingDrag: detaches the click filter from a Button source and drops the stored
   /// point and element; SuppressNextClick is left as it is.
   /// </summary>
   private static void ClearPendingDrag(UIElement? host) {
      if (host == null)
         return;
      if (host.GetValue(PendingDragSourceProperty) is Button button)
         button.RemoveHandler(ButtonBase.ClickEvent, DragSourceClickHandler);
      host.ClearValue(DragStartPointProperty);
      host.ClearValue(PendingDragSourceProperty);
   }

   /// <summary>
   /// Consumes exactly one Click while the flag is true, then resets it so later clicks pass
   /// through.
   /// </summary>
   private static void OnDragSourceClick(object sender, RoutedEventArgs e) {
      if (sender is UIElement element && (bool?)element.GetValue(SuppressNextClickProperty) == true) {
         element.SetValue(SuppressNextClickProperty, false);
         e.Handled = true;
      }
   }

   /// <summary>
   /// Every lookup that can fail runs before any side effect, so an aborted start leaves no click
   /// flag set and no drag operation begun on the view model.
   /// </summary>
   private static void StartDrag(FrameworkElement source, Point cursorOffsetInSource) {
      if (_activeSession != null)
         return;
      UIElement? dragRoot = FindDragRoot(source);
      if (dragRoot == null)
         return;
      HotKeyDeckManagerViewModel? viewModel = FindViewModel(source);
      if (viewModel == null)
         return;
      HotKeyDeckDragData? dragData = CreateDragData(source);
      if (dragData == null)
         return;
      source.SetValue(SuppressNextClickProperty, true);
      viewModel.BeginDragOperation();
      FrameworkElement previewVisual = FindPreviewVisual(source) ?? source;
      // The grab offset is moved into the preview's coordinates and clamped inside it, so the
      // outline sits under the cursor at the point where it was grabbed.
      Point offsetInPreview = TranslateAndClamp(source, cursorOffsetInSource, previewVisual);
      _activeSession = new DragSession {
         DragRoot = dragRoot,
         SourceElement = source,
         DragData = dragData,
         ViewModel = viewModel,
         DeckTarget = FindDeckTarget(dragRoot),
         OutlinePopup = new HotKeyDeckDragOutlinePopup(previewVisual, dragRoot, offsetInPreview)
      };
      // Capture keeps move and release events routed to the drag root even when the pointer leaves
      // the element that was pressed.
      Mouse.Capture(dragRoot);
      // Places the popup and sets the cursor at once instead of waiting for the next move.
      UpdateActiveDrag();
   }

   /// <summary>
   /// With a session, moves with the button held update it and are marked handled; moves with the
   /// button up are ignored, and the session ends only on release.
   /// </summary>
   private static void OnGlobalMouseMove(object sender, MouseEventArgs e) {
      if (_activeSession != null) {
         if (e.LeftButton == MouseButtonState.Pressed) {
            UpdateActiveDrag();
            e.Handled = true;
         }
         return;
      }
      // Without a session, walks up from the element under the pointer to a host with a pending
      // source and lets it test the drag threshold.
      if (e.LeftButton != MouseButtonState.Pressed)
         return;
      ItemsControl? host = FindPendingDragHost(e.OriginalSource as DependencyObject);
      if (host != null)
         TryStartPendingDrag(host, e);
   }

   /// <summary>
   /// Left release either completes the running session or resolves a pending press, first as a
   /// possible click-removal and then by clearing the pending state.
   /// </summary>
   private static void OnGlobalMouseUp(object sender, MouseButtonEventArgs e) {
      if (e.ChangedButton != MouseButton.Left)
         return;
      if (_activeSession != null) {
         CompleteActiveDrag();
         e.Handled = true;
         return;
      }
      ItemsControl? pendingHost = FindPendingDragHost(e.OriginalSource as DependencyObject);
      if (pendingHost == null)
         return;
      TryHandleDeckClickRemove(pendingHost, e);
      ClearPendingDrag(pendingHost);
   }

   /// <summary>
   /// A press and release on a deck cell that stay inside the drag threshold remove its button.
   /// With minimums of 4, a press at (50,50) and release at (52,51) removes it; a release at
   /// (55,50) does not.
   /// </summary>
   private static void TryHandleDeckClickRemove(ItemsControl pendingHost, MouseButtonEventArgs e) {
      if (!GetIsDeckTarget(pendingHost))
         return;
      if (pendingHost.GetValue(PendingDragSourceProperty) is not FrameworkElement cell)
         return;
      if (pendingHost.GetValue(DragStartPointProperty) is not Point startPoint)
         return;
      Point current = e.GetPosition(null);
      if (Math.Abs(current.X - startPoint.X) >= SystemParameters.MinimumHorizontalDragDistance ||
          Math.Abs(current.Y - startPoint.Y) >= SystemParameters.MinimumVerticalDragDistance)
         return;
      HotKeyDeckCellViewModel? cellViewModel = FindCellViewModel(cell);
      if (cellViewModel == null)
         return;
      HotKeyDeckManagerViewModel? viewModel = FindViewModel(cell);
      if (viewModel == null)
         return;
      viewModel.RemoveDeckButton(cellViewModel);
      e.Handled = true;
   }

   /// <summary>
   /// The popup moves first; then a removal zone wins over any cell, showing the Remove cursor for
   /// deck sources and an arrow for catalog sources.
   /// </summary>
   private static void UpdateActiveDrag() {
      if (_activeSession == null)
         return;
      _activeSession.OutlinePopup.UpdatePosition();
      Point positionInRoot = Mouse.GetPosition(_activeSession.DragRoot);
      if (IsOverRemovalZone(_activeSession.DragRoot.InputHitTest(positionInRoot) as DependencyObject, _activeSession.DragRoot)) {
         Mouse.OverrideCursor = _activeSession.DragData.SourceKind == HotKeyDeckDragSourceKind.Deck ? HotKeyDeckDragCursors.Remove : Cursors.Arrow;
         return;
      }
      HotKeyDeckCellViewModel? targetCell = HitTestCell(_activeSession.DeckTarget, positionInRoot);
      Mouse.OverrideCursor = ResolveCursor(_activeSession.DragData, targetCell);
   }

   /// <summary>
   /// The session is detached before the drop so any re-entry sees none; the finally block restores
   /// popup, cursor, click flag, capture and drag operation even if the drop throws.
   /// </summary>
   private static void CompleteActiveDrag() {
      if (_activeSession == null)
         return;
      DragSession session = _activeSession;
      _activeSession = null;
      try {
         Point positionInRoot = Mouse.GetPosition(session.DragRoot);
         if (IsOverRemovalZone(session.DragRoot.InputHitTest(positionInRoot) as DependencyObject, session.DragRoot)) {
            // Only a deck source with a cell is removed; a catalog item dropped on a removal zone
            // is simply discarded.
            if (session.DragData.SourceKind == HotKeyDeckDragSourceKind.Deck && session.DragData.SourceCell != null)
               session.ViewModel.RemoveDeckButton(session.DragData.SourceCell);
            return;
         }
         HotKeyDeckCellViewModel? targetCell = HitTestCell(session.DeckTarget, positionInRoot);
         if (targetCell != null)
            ExecuteDrop(session.ViewModel, session.DragData, targetCell);
      } finally {
         session.OutlinePopup.Dispose();
         Mouse.OverrideCursor = null;
         session.SourceElement.SetValue(SuppressNextClickProperty, false);
         // Releases capture only while the drag root still holds it, leaving capture taken by
         // other code alone.
         if (Mouse.Captured == session.DragRoot)
            Mouse.Capture(null);
         session.ViewModel.EndDragOperation();
      }
   }

   /// <summary>
   /// A catalog button can be dropped onto any cell; a deck button moves only to a different cell,
   /// and dropping it on its own cell does nothing.
   /// </summary>
   private static void ExecuteDrop(HotKeyDeckManagerViewModel viewModel, HotKeyDeckDragData dragData, HotKeyDeckCellViewModel targetCell) {
      if (dragData.SourceKind == HotKeyDeckDragSourceKind.Catalog) {
         if (dragData.CatalogButton != null)
            viewModel.DropCatalogButton(dragData.CatalogButton, targetCell);
      } else if (dragData.SourceKind == HotKeyDeckDragSourceKind.Deck && dragData.SourceCell != null && !ReferenceEquals(dragData.SourceCell, targetCell)) {
         viewModel.MoveDeckButton(dragData.SourceCell, targetCell);
      }
   }

   /// <summary>
   /// Walks up to the root, and the innermost match decides: a button bound to
   /// HotKeyDeckButtonViewModel may drag (false), any other button blocks (true), and reaching a
   /// ListBoxItem first allows a drag (false).
   /// </summary>
   private static bool IsInsideButton(DependencyObject? source, ItemsControl root) {
      for (DependencyObject? current = source; current != null; current = GetParent(current)) {
         if (ReferenceEquals(current, root))
            break;
         if (current is Button { DataContext: HotKeyDeckButtonViewModel })
            return false;
         if (current is Button)
            return true;
         if (current is ListBoxItem)
            return false;
      }
      return false;
   }

   /// <summary>
   /// Returns the innermost enabled list item bound to HotKeyListItemViewModel or enabled button
   /// bound to HotKeyDeckButtonViewModel, stopping at the host.
   /// </summary>
   private static FrameworkElement? FindCatalogSource(DependencyObject? source, ItemsControl root) {
      for (DependencyObject? current = source; current != null; current = GetParent(current)) {
         if (ReferenceEquals(current, root))
            break;
         if (current is ListBoxItem { DataContext: HotKeyListItemViewModel } item && item.IsEnabled)
            return item;
         if (current is Button { DataContext: HotKeyDeckButtonViewModel } button && button.IsEnabled)
            return button;
      }
      return null;
   }

   /// <summary>
   /// Disabled or unmarked elements are passed over and the walk continues upward; a cell whose
   /// Button is null cannot be dragged.
   /// </summary>
   private static FrameworkElement? FindDeckDragSource(DependencyObject? source, ItemsControl root) {
      for (DependencyObject? current = source; current != null; current = GetParent(current)) {
         if (ReferenceEquals(current, root))
            break;
         if (current is not FrameworkElement element || !element.IsEnabled || !GetIsDeckCell(element))
            continue;
         HotKeyDeckCellViewModel? cell = FindCellViewModel(element);
         if (cell?.Button != null)
            return element;
      }
      return null;
   }

   /// <summary>
   /// Has no boundary, so the walk can go up to the top of the tree, returning the nearest host
   /// holding a pending source.
   /// </summary>
   private static ItemsControl? FindPendingDragHost(DependencyObject? source) {
      for (DependencyObject? current = source; current != null; current = GetParent(current)) {
         if (current is ItemsControl host && host.GetValue(PendingDragSourceProperty) is FrameworkElement)
            return host;
      }
      return null;
   }

   /// <summary>
   /// The drag root is looked up again from the deck target, and the point is converted into
   /// deck-target coordinates before hit-testing for the nearest cell view model.
   /// </summary>
   private static HotKeyDeckCellViewModel? HitTestCell(ItemsControl? deckTarget, Point positionInDragRoot) {
      if (deckTarget == null)
         return null;
      UIElement? dragRoot = FindDragRoot(deckTarget);
      if (dragRoot == null)
         return null;
      Point positionInDeckTarget = dragRoot.TranslatePoint(positionInDragRoot, deckTarget);
      return FindCellViewModel(deckTarget.InputHitTest(positionInDeckTarget) as DependencyObject);
   }

   /// <summary>
   /// Disabled zones are skipped, and the walk stops at the drag root so zones outside it never
   /// count.
   /// </summary>
   private static bool IsOverRemovalZone(DependencyObject? hit, UIElement dragRoot) {
      for (DependencyObject? current = hit; current != null; current = GetParent(current)) {
         if (ReferenceEquals(current, dragRoot))
            break;
         if (current is UIElement element && element.IsEnabled && GetIsRemovalZone(element))
            return true;
      }
      return false;
   }

   /// <summary>
   /// Deck cells take precedence; a deck cell without a button falls through to the DataContext
   /// checks, and a list item passes on its Button, which ExecuteDrop ignores when null.
   /// </summary>
   private static HotKeyDeckDragData? CreateDragData(FrameworkElement element) {
      if (GetIsDeckCell(element)) {
         HotKeyDeckCellViewModel? cell = FindCellViewModel(element);
         if (cell?.Button != null)
            return new HotKeyDeckDragData { SourceKind = HotKeyDeckDragSourceKind.Deck, SourceCell = cell };
      }
      if (element.DataContext is HotKeyDeckButtonViewModel button)
         return new HotKeyDeckDragData { SourceKind = HotKeyDeckDragSourceKind.Catalog, CatalogButton = button };
      if (element.DataContext is HotKeyListItemViewModel item)
         return new HotKeyDeckDragData { SourceKind = HotKeyDeckDragSourceKind.Catalog, CatalogButton = item.Button };
      return null;
   }

   /// <summary>
   /// Deck source off any cell gives Remove and catalog source gives Arrow; catalog onto a filled
   /// cell gives Replace, onto an empty cell Add; deck onto a different filled cell gives Swap, and
   /// every other deck case gives Reposition.
   /// </summary>
   private static Cursor ResolveCursor(HotKeyDeckDragData dragData, HotKeyDeckCellViewModel? targetCell) {
      if (dragData.SourceKind == HotKeyDeckDragSourceKind.Deck && targetCell == null)
         return HotKeyDeckDragCursors.Remove;
      if (targetCell == null)
         return Cursors.Arrow;
      if (dragData.SourceKind == HotKeyDeckDragSourceKind.Catalog) {
         if (!targetCell.IsEmpty)
            return HotKeyDeckDragCursors.Replace;
         return HotKeyDeckDragCursors.Add;
      }
      if (dragData.SourceCell == null || ReferenceEquals(dragData.SourceCell, targetCell))
         return HotKeyDeckDragCursors.Reposition;
      if (!targetCell.IsEmpty)
         return HotKeyDeckDragCursors.Swap;
      return HotKeyDeckDragCursors.Reposition;
   }

   /// <summary>
   /// The element itself counts, so the nearest marked ancestor-or-self is returned.
   /// </summary>
   private static UIElement? FindDragRoot(DependencyObject element) {
      for (DependencyObject? current = element; current != null; current = GetParent(current)) {
         if (current is UIElement candidate && GetIsDragRoot(current))
            return candidate;
      }
      return null;
   }

   /// <summary>
   /// Checks the source before its descendants, so a flagged source always wins over flagged
   /// children.
   /// </summary>
   private static FrameworkElement? FindPreviewVisual(FrameworkElement source) {
      if (GetIsPreviewVisual(source))
         return source;
      return FindDescendant<FrameworkElement>(source, GetIsPreviewVisual);
   }

   /// <summary>
   /// TranslatePoint throws InvalidOperationException when the two visuals share no common
   /// ancestor; the fallback is the target's center. A point of (130,-5) in a 120x40 target becomes
   /// (120,0).
   /// </summary>
   private static Point TranslateAndClamp(FrameworkElement source, Point pointInSource, FrameworkElement target) {
      Point translated;
      try {
         translated = source.TranslatePoint(pointInSource, target);
      } catch (InvalidOperationException) {
         translated = new Point(target.ActualWidth / 2d, target.ActualHeight / 2d);
      }
      // RenderSize covers a target that has not yet reported its ActualWidth or ActualHeight.
      double width = target.ActualWidth > 0d ? target.ActualWidth : target.RenderSize.Width;
      double height = target.ActualHeight > 0d ? target.ActualHeight : target.RenderSize.Height;
      return new Point(
         Math.Clamp(translated.X, 0d, Math.Max(0d, width)),
         Math.Clamp(translated.Y, 0d, Math.Max(0d, height)));
   }

   private static ItemsControl? FindDeckTarget(DependencyObject root)
      => FindDescendant<ItemsControl>(root, control => GetIsDeckTarget(control));

   /// <summary>
   /// Depth-first, pre-order search in child order that skips the root itself and returns the first
   /// match.
   /// </summary>
   private static T? FindDescendant<T>(DependencyObject root, Func<T, bool> predicate)
      where T : DependencyObject {
      int count = VisualTreeHelper.GetChildrenCount(root);
      for (int i = 0; i < count; i++) {
         DependencyObject child = VisualTreeHelper.GetChild(root, i);
         if (child is T typed && predicate(typed))
            return typed;
         T? nested = FindDescendant(child, predicate);
         if (nested != null)
            return nested;
      }
      return null;
   }

   /// <summary>
   /// Elements that are not FrameworkElements are passed through, and the nearest cell DataContext
   /// above the element wins.
   /// </summary>
   private static HotKeyDeckCellViewModel? FindCellViewModel(DependencyObject? element) {
      for (DependencyObject? current = element; current != null; current = GetParent(current)) {
         if (current is not FrameworkElement frameworkElement)
            continue;
         if (frameworkElement.DataContext is HotKeyDeckCellViewModel cell)
            return cell;
      }
      return null;
   }

   /// <summary>
   /// At each level the attached Manager is checked before DataContext, so a set value overrides an
   /// inherited context.
   /// </summary>
   private static HotKeyDeckManagerViewModel? FindViewModel(DependencyObject element) {
      for (DependencyObject? current = element; current != null; current = GetParent(current)) {
         HotKeyDeckManagerViewModel? manager = GetManager(current);
         if (manager != null)
            return manager;
         if (current is FrameworkElement frameworkElement && frameworkElement.DataContext is HotKeyDeckManagerViewModel viewModel)
            return viewModel;
      }
      return null;
   }

   /// <summary>
   /// Visuals use the visual parent; other elements, such as text content, fall back to the logical
   /// parent, which keeps the upward walks from stopping early.
   /// </summary>
   private static DependencyObject? GetParent(DependencyObject? current) {
      if (current is Visual or System.Windows.Media.Media3D.Visual3D)
         return VisualTreeHelper.GetParent(current);
      return LogicalTreeHelper.GetParent(current);
   }

   /// <summary>
   /// Holds everything one drag needs; DeckTarget may be null, in which case no cell is hit and
   /// only removal zones can act.
   /// </summary>
   private sealed class DragSession {
      public required UIElement DragRoot { get; init; }
      public required FrameworkElement SourceElement { get; init; }
      public required HotKeyDeckDragData DragData { get; init; }
      public required HotKeyDeckManagerViewModel ViewModel { get; init; }
      public required ItemsControl? DeckTarget { get; init; }
      public required HotKeyDeckDragOutlinePopup OutlinePopup { get; init; }
   }
}
