/*
 * Shows the public properties of the object assigned to SelectedObject as a tree with Name and
 * Value columns, read through ReflectionSupport and nested for class-typed values. Setting
 * SelectedObject or clicking the Categorized or Alphabetic toolbar button rebuilds the whole tree
 * through PopulateTree. Selecting a property node copies its text and hidden description into the
 * two labels. The ReflectionSupport wrapper is cached, cleared on each rebuild and recreated
 * lazily from the current object. In categorized mode, header nodes are built first, properties go
 * under them, and CategoricalSortComparer orders the tree.
 */
using System;

using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using caltaVan.UI.Main;

namespace caltaVan.UI.DebugTools;

/// <summary>
/// UltraTreePropertyGrid.
/// </summary>
public partial class UltraTreePropertyGrid : System.Windows.Forms.UserControl
{
    public UltraTreePropertyGrid()
    {
        // This call is required by the Windows.Forms Designer.
        InitializeComponent();
    }

    #region InitializeComponent()

    private System.Windows.Forms.Panel pnlDescription;
    private System.Windows.Forms.Splitter splitter1;
    private Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
    private System.Windows.Forms.ImageList imageList1;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Backing field for SelectedObject; null means the tree is left empty after a rebuild.
    /// </summary>
    private object _selectedObject = null;
    private Infragistics.Win.Misc.UltraLabel lblPropertyName;
    private System.Windows.Forms.Splitter splitter2;
    private System.Windows.Forms.Panel panel1;
    private Infragistics.Win.Misc.UltraLabel lblDescription;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UltraTreePropertyGrid_Toolbars_Dock_Area_Left;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UltraTreePropertyGrid_Toolbars_Dock_Area_Right;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UltraTreePropertyGrid_Toolbars_Dock_Area_Top;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UltraTreePropertyGrid_Toolbars_Dock_Area_Bottom;


    #endregion InitializeComponent()

    /// <summary>
    /// Every assignment rebuilds the tree, even when the same object is assigned again.
    /// </summary>
    public object SelectedObject
    {
        get
        {
            return _selectedObject;
        }
        set
        {
            _selectedObject = value;
            PopulateTree();
        }
    }


    private ReflectionSupport _reflectionSupport = null;
    /// <summary>
    /// Lazily wraps the current object and returns null while no object is selected; PopulateTree
    /// reads it only after its own null check, so its loops always see a wrapper.
    /// </summary>
    private ReflectionSupport ReflectionSupport
    {
        get
        {
            if ((null == _reflectionSupport) && (null != _selectedObject))
            {
                _reflectionSupport = new ReflectionSupport(_selectedObject);
            }

            return _reflectionSupport;
        }
    }

    /// <summary>
    /// Populate the tree with the properties of the selected object.
    /// </summary>
    private void PopulateTree()
    {
        Cursor.Current = Cursors.WaitCursor;

        ultraTree1.Nodes.Clear();
        UltraTreeColumnSet columnSet = ultraTree1.ColumnSettings.RootColumnSet;
        columnSet.Columns.Clear();

        // Dropping the cached wrapper makes the getter wrap the newly assigned object; otherwise
        // the tree would list the previous object's properties.
        _reflectionSupport = null;
        if (null == _selectedObject)
        {
            return;
        }



        ultraTree1.ViewStyle = ViewStyle.OutlookExpress;
        ultraTree1.Indent = 15;
        ultraTree1.Override.SelectionType = SelectType.Single;
        ultraTree1.ColumnSettings.BorderStyleCell = UIElementBorderStyle.Solid;
        ultraTree1.ColumnSettings.CellAppearance.BorderColor = SystemColors.Control;
        ultraTree1.ColumnSettings.LabelPosition = NodeLayoutLabelPosition.None;

        // Columns
        UltraTreeNodeColumn columnName =
            ultraTree1.ColumnSettings.RootColumnSet.Columns.Add("Name");
        columnName.DataType = typeof(string);
        // Name and Value each start at half the control's width; AutoFitColumns below then resizes
        // all columns to fit.
        columnName.LayoutInfo.PreferredCellSize = new Size(Width / 2, 0);
        UltraTreeNodeColumn columnValue =
            ultraTree1.ColumnSettings.RootColumnSet.Columns.Add("Value");
        columnValue.DataType = typeof(object);
        columnValue.LayoutInfo.PreferredCellSize = new Size(Width / 2, 0);
        UltraTreeNodeColumn columnDescription =
            ultraTree1.ColumnSettings.RootColumnSet.Columns.Add("Description");
        // Description is stored on each node but kept hidden; AfterSelect reads it to fill
        // lblDescription.
        columnDescription.Visible = false;
        ultraTree1.ColumnSettings.AutoFitColumns = AutoFitColumns.ResizeAllColumns;

        // Categories
        if (categorized)
        {
            // First pass creates one header node per distinct non-empty category, keyed by the
            // category name, so the second pass can find it with GetNodeByKey; the Exists check
            // stops duplicates when several properties share a category.
            for (int i = 0; i < ReflectionSupport.PropertyNames.Length; i++)
            {
                string propertyName = ReflectionSupport.PropertyNames[i];
                string propertyCategory = ReflectionSupport.GetPropertyCategory(propertyName);
                if (propertyCategory.Length > 0 && !ultraTree1.Nodes.Exists(propertyCategory))
                {
                    AddCategoryNode(propertyCategory, ultraTree1.ColumnSettings.RootColumnSet);
                }
            }
        }

        for (int i = 0; i < ReflectionSupport.PropertyNames.Length; i++)
        {
            string propertyName = ReflectionSupport.PropertyNames[i];
            string propertyDescription = ReflectionSupport.GetPropertyDescription(propertyName);
            string propertyCategory = ReflectionSupport.GetPropertyCategory(propertyName);

            // In categorized mode a property with an empty category gets no node and is not shown
            // at all; in alphabetic mode every property goes at the root.
            UltraTreeNode node = null;
            if (categorized && propertyCategory.Length > 0)
            {
                // Property nodes get a null key, which is how AfterSelect tells them apart from
                // keyed category headers.
                node = ultraTree1.GetNodeByKey(propertyCategory).Nodes.Add(null, propertyName);
            }
            else if (!categorized)
            {
                node = ultraTree1.Nodes.Add(null, propertyName);
            }

            if (null != node)
            {
                node.SetCellValue(columnName, propertyName);
                object propertyValue = ReflectionSupport.GetPropertyValue(propertyName);
                node.SetCellValue(columnValue, propertyValue);
                node.SetCellValue(columnDescription, propertyDescription);
                // Expands the value's own properties beneath this node, recursively.
                AddSubObjects(node, propertyValue, ultraTree1.ColumnSettings.RootColumnSet);
            }
        }

        if (categorized)
        {
            // Only categorized mode needs the custom comparer; alphabetic mode uses the column's
            // default ordering of names.
            columnName.SortComparer = new CategoricalSortComparer();
        }
        columnName.SortType = SortType.Ascending;

        if (categorized)
        {
            // In categorized mode every root node is a category header, so this opens each
            // category.
            for (int i = 0; i < ultraTree1.Nodes.Count; i++)
            {
                ultraTree1.Nodes[i].Expanded = true;
            }
        }

        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Adds a root header keyed by the category name, with an empty Value cell and both cells
    /// shaded dark so headers stand out from property rows.
    /// </summary>
    private void AddCategoryNode(string categoryName, UltraTreeColumnSet columnSet)
    {
        UltraTreeNodeColumn nameColumn = columnSet.Columns["Name"];
        UltraTreeNodeColumn valueColumn = columnSet.Columns["Value"];
        UltraTreeNode categoryNode = ultraTree1.Nodes.Add(categoryName);
        categoryNode.SetCellValue(nameColumn, categoryName);
        UltraTreeNodeCell nameCell = categoryNode.Cells[nameColumn];
        UltraTreeNodeCell valueCell = categoryNode.Cells[valueColumn];
        nameCell.Appearance.BackColor = SystemColors.ControlDark;
        nameCell.Appearance.ForeColor = SystemColors.ControlDarkDark;
        nameCell.Appearance.FontData.Bold = DefaultableBoolean.True;
        nameCell.Appearance.BorderColor = Color.Transparent;
        valueCell.Appearance.BackColor = SystemColors.ControlDark;
        valueCell.Appearance.BorderColor = Color.Transparent;
    }

    /// <summary>
    /// Recursion stops at null, UltraTree, BaseMain, value types and strings, so only class
    /// instances get child nodes.
    /// </summary>
    private void AddSubObjects(UltraTreeNode node, object subObject, UltraTreeColumnSet columnSet)
    {
        if ((null == node) || (null == subObject) ||
            (subObject is UltraTree) ||
            (subObject is BaseMain))
        {
            return;
        }

        UltraTreeNodeColumn nameColumn = columnSet.Columns["Name"];
        UltraTreeNodeColumn valueColumn = columnSet.Columns["Value"];
        UltraTreeNodeColumn descriptionColumn = columnSet.Columns["Description"];

        Type subObjectType = subObject.GetType();
        if (!subObjectType.IsClass || (subObjectType == typeof(String)))
        {
            return;
        }

        // A fresh wrapper per nested object; it is not cached like the top-level one.
        ReflectionSupport support = new ReflectionSupport(subObject);
        for (int i = 0; i < support.PropertyNames.Length; i++)
        {
            string propertyName = support.PropertyNames[i];
            object propertyValue = support.GetPropertyValue(propertyName);
            string propertyDescription = support.GetPropertyDescription(propertyName);
            // Skips a value already shown on this node or an ancestor, which stops endless
            // recursion when an object refers back up its own chain.
            if (VerifySubObject(node, valueColumn, propertyValue))
            {
                UltraTreeNode n = node.Nodes.Add(null, propertyName);
                n.SetCellValue(nameColumn, propertyName);
                n.SetCellValue(valueColumn, propertyValue);
                n.SetCellValue(descriptionColumn, propertyDescription);

                AddSubObjects(n, propertyValue, columnSet);
            }
        }
    }

    /// <summary>
    /// Walks from the node up through each parent and rejects the value if any Value cell equals
    /// it; == on object compares references, so a repeat in a sibling branch is still allowed and
    /// shown again.
    /// </summary>
    private bool VerifySubObject(UltraTreeNode node, UltraTreeNodeColumn valueColumn, object propertyValue)
    {
        for (UltraTreeNode n = node; null != n; n = n.Parent)
        {
            if (n.GetCellValue(valueColumn) == propertyValue)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Only single selections with an empty key update the labels; clicking a category header
    /// leaves the previous text in place.
    /// </summary>
    private void ultraTree1_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
    {
        if (e.NewSelections.Count == 1)
        {
            UltraTreeNode node = e.NewSelections[0];
            if ((node.Key == null) || (node.Key.Length == 0))
            {
                UltraTreeNodeColumn descriptionColumn = node.DisplayColumnSetResolved.Columns["Description"];
                string description = node.GetCellValue(descriptionColumn) as string;

                lblPropertyName.Text = node.Text;
                lblDescription.Text = description;
            }
        }
    }

    /// <summary>
    /// Starts false, so the first rebuild is alphabetic; only the toolbar handler changes it.
    /// </summary>
    private bool categorized = false;
    private void ultraToolbarsManager1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
    {
        // Clicks on any other tool key are ignored; both recognised buttons rebuild the tree.
        if (e.Tool.Key == "Categorized" || e.Tool.Key == "Alphabetic")
        {
            categorized = e.Tool.Key == "Categorized";
            this.PopulateTree();
        }
    }
}

/// <summary>
/// Orders nodes by the string in the Name cell, with nulls first; root nodes compare by key
/// instead.
/// </summary>
internal class CategoricalSortComparer : IComparer
{
    internal CategoricalSortComparer()
    {
    }

    int IComparer.Compare(object x, object y)
    {
        UltraTreeNodeCell cellX = x as UltraTreeNodeCell;
        UltraTreeNodeCell cellY = y as UltraTreeNodeCell;
        // A missing cell or a non-string value counts as null and sorts before any string.
        string textX = ((cellX != null) ? (cellX.Value as string) : null);
        string textY = ((cellY != null) ? (cellY.Value as string) : null);
        if (textX == null && textY == null)
        {
            return 0;
        }

        if (textX == null)
        {
            return -1;
        }

        if (textY == null)
        {
            return 1;
        }

        UltraTreeNode node = cellX.Node;
        UltraTreeNode node2 = cellY.Node;

        // Nested nodes compare by name text; root nodes compare by key, which for category headers
        // is the category name, e.g. "Appearance" sorts before "Behavior".
        if (node.Level >= 1)
        {
            return textX.CompareTo(textY);
        }

        textX = node.Key;
        textY = node2.Key;
        return textX.CompareTo(textY);
    }
}
