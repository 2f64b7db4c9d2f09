// Stands in for the DevExpress WPF library (DevExpress.Xpf.Grid): the appearance, menu, drag and node
// events of the grid views and the cell editor and header elements the project's handlers look for.
// Written from the project's calls only.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using Control = System.Windows.Controls.Control;
using DragEventArgs = System.Windows.DragEventArgs;
using Brush = System.Windows.Media.Brush;
using IDataObject = System.Windows.IDataObject;
using DragDropEffects = System.Windows.DragDropEffects;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The grid was measured with no bound on its size (caught by a window measuring its content).</summary>
    public class InfiniteGridSizeException : Exception
    {
        public InfiniteGridSizeException() { }

        public InfiniteGridSizeException(string message) : base(message) { }
    }

    /// <summary>Asks the handler for the value of an appearance property (Result), if it sets Handled.</summary>
    public class CustomAppearanceEventArgs : RoutedEventArgs
    {
        public CustomAppearanceEventArgs(DependencyProperty property, object originalValue)
        {
            Property = property;
            OriginalValue = originalValue;
            Result = originalValue;
        }

        public DependencyProperty Property { get; }
        public object OriginalValue { get; }
        public object Result { get; set; }
    }

    public class CustomRowAppearanceEventArgs : CustomAppearanceEventArgs
    {
        public CustomRowAppearanceEventArgs(int rowHandle, object row, DependencyProperty property, object originalValue)
            : base(property, originalValue)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; }
        public object Row { get; }
    }

    public delegate void CustomRowAppearanceEventHandler(object sender, CustomRowAppearanceEventArgs e);

    /// <summary>The element a cell is drawn with; its own Background/Foreground stand beside the control ones.</summary>
    public abstract class LightweightCellEditorBase : Decorator
    {
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
            "Foreground", typeof(Brush), typeof(LightweightCellEditorBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public Brush Foreground
        {
            get => (Brush)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }
    }

    public class LightweightCellEditor : LightweightCellEditorBase
    {
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register(
            "Background", typeof(Brush), typeof(LightweightCellEditor), new FrameworkPropertyMetadata(null));

        public Brush Background
        {
            get => (Brush)GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }
    }

    /// <summary>The header element of a column.</summary>
    public class BaseGridHeader : ContentControl
    {
        public ColumnBase Column { get; internal set; }
    }

    public enum GridMenuType
    {
        Column,
        RowCell,
        GroupPanel,
        TotalSummary,
    }

    /// <summary>What a grid menu was opened on.</summary>
    public abstract class GridMenuInfo
    {
    }

    public class ColumnMenuInfoBase : GridMenuInfo
    {
        public ColumnMenuInfoBase(ColumnBase column) { Column = column; }

        public ColumnBase Column { get; }
    }

    /// <summary>Raised before a grid menu shows: the handler may add customizations that change its items.</summary>
    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, GridMenuInfo menuInfo)
        {
            MenuType = menuType;
            MenuInfo = menuInfo;
        }

        public GridMenuType MenuType { get; }
        public GridMenuInfo MenuInfo { get; }
        public List<IControllerAction> Customizations { get; } = new List<IControllerAction>();
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);

    public enum DropPosition
    {
        Before,
        After,
        Inside,
        Append,
    }

    /// <summary>Raised while a record is dragged over another: the handler may change the allowed effects.</summary>
    public class DragRecordOverEventArgs : RoutedEventArgs
    {
        public DragRecordOverEventArgs(object targetRecord, DropPosition dropPosition, DragEventArgs dragArgs)
        {
            TargetRecord = targetRecord;
            DropPosition = dropPosition;
            Effects = dragArgs?.Effects ?? DragDropEffects.Move;
            Data = dragArgs?.Data;
        }

        public object TargetRecord { get; }
        public DropPosition DropPosition { get; }
        public IDataObject Data { get; }
        public DragDropEffects Effects { get; set; }
    }

    public delegate void DragRecordOverEventHandler(object sender, DragRecordOverEventArgs e);

    public class TreeListNodeEventArgs : RoutedEventArgs
    {
        public TreeListNodeEventArgs(TreeListNode node)
        {
            Node = node;
            Row = node?.Content;
        }

        public TreeListNode Node { get; }
        public object Row { get; }
    }

    public delegate void TreeListNodeEventHandler(object sender, TreeListNodeEventArgs e);

    public class TreeListNodeAllowEventArgs : TreeListNodeEventArgs
    {
        public TreeListNodeAllowEventArgs(TreeListNode node) : base(node) { }

        public bool Allow { get; set; } = true;
    }

    public delegate void TreeListNodeAllowEventHandler(object sender, TreeListNodeAllowEventArgs e);

    public enum NodeChangeType
    {
        Add,
        Remove,
        Content,
        Expand,
        Collapse,
    }

    public class TreeListNodeChangedEventArgs : TreeListNodeEventArgs
    {
        public TreeListNodeChangedEventArgs(TreeListNode node, NodeChangeType changeType) : base(node) { ChangeType = changeType; }

        public NodeChangeType ChangeType { get; }
    }

    public delegate void TreeListNodeChangedEventHandler(object sender, TreeListNodeChangedEventArgs e);

    /// <summary>Lets the handler compare two nodes for a sort (Result, when Handled).</summary>
    public class TreeListCustomColumnSortEventArgs : EventArgs
    {
        public TreeListCustomColumnSortEventArgs(ColumnBase column, TreeListNode node1, TreeListNode node2, object value1, object value2, ColumnSortOrder sortOrder)
        {
            Column = column;
            Node1 = node1;
            Node2 = node2;
            Value1 = value1;
            Value2 = value2;
            SortOrder = sortOrder;
        }

        public ColumnBase Column { get; }
        public TreeListNode Node1 { get; }
        public TreeListNode Node2 { get; }
        public object Value1 { get; }
        public object Value2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void TreeListCustomColumnSortEventHandler(object sender, TreeListCustomColumnSortEventArgs e);
}

namespace DevExpress.Xpf.Bars
{
    /// <summary>A change a handler makes to a menu or bar: applied to its links in order.</summary>
    public abstract class BarItemLinkActionBase : FrameworkContentElement, IControllerAction
    {
        public static readonly DependencyProperty ItemLinkIndexProperty = DependencyProperty.RegisterAttached(
            "ItemLinkIndex", typeof(int), typeof(BarItemLinkActionBase), new PropertyMetadata(-1));

        public static int GetItemLinkIndex(DependencyObject element) => (int)element.GetValue(ItemLinkIndexProperty);

        public static void SetItemLinkIndex(DependencyObject element, int value) => element.SetValue(ItemLinkIndexProperty, value);

        /// <summary>Applies the change to a menu's links.</summary>
        public abstract void Apply(PopupMenu menu);
    }

    /// <summary>Removes the links whose item is named ElementName.</summary>
    public class RemoveAction : BarItemLinkActionBase
    {
        public string ElementName { get; set; }

        public override void Apply(PopupMenu menu)
        {
            for (int i = menu.ItemLinks.Count - 1; i >= 0; i--)
                if (menu.ItemLinks[i].Item?.Name == ElementName || menu.ItemLinks[i].Name == ElementName)
                    menu.ItemLinks.RemoveAt(i);
        }
    }

    /// <summary>Removes the item named ItemName and every link to it.</summary>
    public class RemoveBarItemAndLinkAction : BarItemLinkActionBase
    {
        public string ItemName { get; set; }

        public override void Apply(PopupMenu menu)
        {
            for (int i = menu.ItemLinks.Count - 1; i >= 0; i--)
                if (menu.ItemLinks[i].Item?.Name == ItemName)
                    menu.ItemLinks.RemoveAt(i);
        }
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    /// <summary>Asks whether a property is written when a layout is saved.</summary>
    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public AllowPropertyEventArgs(RoutedEvent routedEvent, object source, DependencyProperty dependencyProperty)
            : base(routedEvent, source)
        {
            DependencyProperty = dependencyProperty;
        }

        public DependencyProperty DependencyProperty { get; }
        public bool Allow { get; set; } = true;
    }

    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);

    /// <summary>The routed events raised while a layout is saved.</summary>
    public static class DXSerializer
    {
        public static readonly RoutedEvent AllowPropertyEvent = EventManager.RegisterRoutedEvent(
            "AllowProperty", RoutingStrategy.Bubble, typeof(AllowPropertyEventHandler), typeof(DXSerializer));

        /// <summary>Raises AllowProperty on element for property; true when no handler vetoes it.</summary>
        internal static bool IsPropertyAllowed(UIElement element, DependencyProperty property)
        {
            var args = new AllowPropertyEventArgs(AllowPropertyEvent, element, property);
            element.RaiseEvent(args);
            return args.Allow;
        }
    }
}
