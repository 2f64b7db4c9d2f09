/*
 * Shows a list of attributes as an editable Name/Value tree and writes edits back to the
 * attributes. Setting Attributes rebuilds the tree, with one row per attribute tagged with that
 * attribute, and rebuilds the visual-object list. Grouped attributes appear under their group's
 * row. Edit-mode handlers turn cell text into stored values, with yes/no attributes kept as 1/0,
 * and put back the stored text when a value is rejected.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Layout;
using Infragistics.Win;
using Infragistics.Shared.Serialization;

using Infragistics.Win.UltraWinEditors;

using CybeVio.Attribute;

using caltaVan.UI;
using caltaVan.UI.DebugTools;
using caltaVan.Forms;

namespace caltaVan.UI.CybeVioUI
{
	public partial class CybeVioAttributes : System.Windows.Forms.UserControl, IVisualObjectList
	{
		public Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
		private System.ComponentModel.IContainer components;
/// <summary>
/// Assigning this field directly does not rebuild the tree; only the Attributes setter does.
/// </summary>
public global::CybeVio.Attribute.Attributes _Attributes;

System.Collections.Generic.IList<VisualObject> IVisualObjectList.VisualObjects
{
	get { return this.AllVisualObjects; }
}
		
		//--------------------------------------------------
		void UpdateControlColors(Control control)
		{
			// A control not hosted in a BaseForm gets no colors applied.
			BaseForm form = FormUtils.FindForm(this) as BaseForm;
			if (form != null)
				form.SetColorsOnControls(control);
		}

/// <summary>
/// Refilled on every PopulateTree: empty when no attributes are set, otherwise the Name and Value
/// column entries.
/// </summary>
public System.Collections.Generic.IList<VisualObject> AllVisualObjects { get; } = new System.Collections.Generic.List<VisualObject>();
public CybeVioAttributes()
		{
			this.InitializeComponent();

			// The designer's columns are dropped and rebuilt here under the same keys, so the
			// "Value" key checks in the edit handlers still match.
			UltraTreeColumnSet columnSet = this.ultraTree1.ColumnSettings.RootColumnSet;
			columnSet.Columns.Clear();
			
			ultraTree1.ViewStyle			= Infragistics.Win.UltraWinTree.ViewStyle.OutlookExpress;
            ultraTree1.Indent				= 8;
			ultraTree1.Override.SelectionType = SelectType.None;
            ultraTree1.ColumnSettings.BorderStyleCell = UIElementBorderStyle.Solid;
			ultraTree1.ColumnSettings.CellAppearance.BorderColor = SystemColors.Control;
			ultraTree1.ColumnSettings.LabelPosition =  NodeLayoutLabelPosition.None;

			UltraTreeNodeColumn nameColumn = columnSet.Columns.Add("Name");
            nameColumn.DataType    = typeof(string);
			nameColumn.AllowCellEdit =  Infragistics.Win.UltraWinTree.AllowCellEdit.ReadOnly;
			
			UltraTreeNodeColumn valueColumn = columnSet.Columns.Add("Value");
			valueColumn.DataType = typeof(object);
			valueColumn.AllowCellEdit = Infragistics.Win.UltraWinTree.AllowCellEdit.Full;
			valueColumn.LayoutInfo.PreferredLabelSize = new Size(40, 0);
	
			// Gives the editable Value cells the form's editor colors.
			BaseForm.CopyAppearanceColors(BaseForm.AppearanceEditors, valueColumn.CellAppearance);
			
			ultraTree1.ColumnSettings.AutoFitColumns	= AutoFitColumns.ResizeAllColumns;
			// Replaces the designer's ActivateCell, so one click on a cell enters edit mode.
			ultraTree1.Override.CellClickAction			= CellClickAction.EditCell;
		}
		//--------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		//--------------------------------------------------
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			UltraTreeColumnSet ultraTreeColumnSet1 = new UltraTreeColumnSet();
		    UltraTreeNodeColumn ultraTreeNodeColumn1 = new UltraTreeNodeColumn();
		    UltraTreeNodeColumn ultraTreeNodeColumn2 = new UltraTreeNodeColumn();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CybeVioAttributes));
		    Override _override1 = new Override();
		    this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            this.SuspendLayout();
			// 
			// ultraTree1
			// 
			appearance1.BackColor = Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.ultraTree1.Appearance = appearance1;
            this.ultraTree1.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            ultraTreeNodeColumn1.ButtonDisplayStyle = Infragistics.Win.UltraWinTree.ButtonDisplayStyle.Always;
            ultraTreeNodeColumn1.DataType = typeof(string);
            ultraTreeNodeColumn1.Key = "Name";
		    ultraTreeNodeColumn2.ButtonDisplayStyle = Infragistics.Win.UltraWinTree.ButtonDisplayStyle.Always;
		    ultraTreeNodeColumn2.Key = "Value";
		    ultraTreeColumnSet1.Columns.Add(ultraTreeNodeColumn1);
		    ultraTreeColumnSet1.Columns.Add(ultraTreeNodeColumn2);
            this.ultraTree1.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
			resources.ApplyResources(this.ultraTree1, "ultraTree1");
            this.ultraTree1.Name = "ultraTree1";
            _override1.CellClickAction = CellClickAction.ActivateCell;
		    this.ultraTree1.Override = _override1;
            this.ultraTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree1_AfterSelect);
            this.ultraTree1.ColumnSetGenerated += new Infragistics.Win.UltraWinTree.ColumnSetGeneratedEventHandler(this.ultraTree1_ColumnSetGenerated);
            this.ultraTree1.AfterCellEnterEditMode += new Infragistics.Win.UltraWinTree.AfterCellEnterEditModeEventHandler(this.ultraTree1_AfterCellEnterEditMode);
            this.ultraTree1.AfterCellExitEditMode += new Infragistics.Win.UltraWinTree.AfterCellExitEditModeEventHandler(this.ultraTree1_AfterCellExitEditMode);
			// 
			// CybeVioAttributes
			// 
            this.Controls.Add(this.ultraTree1);
            this.Name = "CybeVioAttributes";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.ResumeLayout(false);
		}
		#endregion
		//--------------------------------------------------
		public global::CybeVio.Attribute.Attributes Attributes
		{
			get
			{
				return _Attributes;
			}
			
			set
			{
				_Attributes = value;
				// Any assignment, including the same object or null, rebuilds the tree from
				// scratch.
				this.PopulateTree();
			}
		}
		//--------------------------------------------------
		private void PopulateTree()
		{
			// Both are cleared before the null check, so a null Attributes leaves an empty tree
			// and an empty visual-object list.
			this.ultraTree1.Nodes.Clear();
			this.AllVisualObjects.Clear();
			
			if (_Attributes == null)
				return;
			
			UltraTreeColumnSet columnSet = this.ultraTree1.ColumnSettings.RootColumnSet;
			this.AllVisualObjects.Add(new VisualObject(columnSet.Columns[0], "++Name.Column"));
			this.AllVisualObjects.Add(new VisualObject(columnSet.Columns[1], "++Value.Column"));
			
			// The order matters: a grouped attribute is placed under its parent only if the parent
			// comes earlier in the list. For example, with a group at index 0 and its child at
			// index 1, the child nests under it; reversed, the child lands at the root.
			for (int i = 0; i < _Attributes.Count; i++)
			{
				this.AddObjects(null, _Attributes[i], columnSet);
			}

			// Expanded so that grouped rows are visible without clicking.
			this.ultraTree1.ExpandAll();
		}
		//--------------------------------------------------
		/// <summary>
		/// Adds the attribute's row, tagged with it: under <paramref name="parentNode"/>, else under
		/// the row of the attribute it is grouped under, else at the root. The Name cell holds its
		/// name and the Value cell its value as text ("true"/"false" for a yes/no attribute).
		/// </summary>
		private void AddObjects(UltraTreeNode parentNode, AttributeItem item, UltraTreeColumnSet columnSet)
		{
			// Looks up the parent row by the tag set on rows already added; if the parent has no
			// row yet, the item goes at the root.
			parentNode ??= item.Parent == null ? null : FindNode(ultraTree1.Nodes, item.Parent);
			UltraTreeNode node = (parentNode?.Nodes ?? ultraTree1.Nodes).Add(null, item.Name);
			node.Tag = item;
			node.SetCellValue(columnSet.Columns[0], item.Name);
			// Group rows get no Value cell. A yes/no value "1" shows as "true", and any other
			// stored text shows as "false".
			if (!(item is GroupingAttribute))
				node.SetCellValue(columnSet.Columns[1], item is BoolAttribute ? (item.ValueAsString(0) == "1" ? "true" : "false") : item.ValueAsString(0));
		}
		//--------------------------------------------------
		private static UltraTreeNode FindNode(TreeNodesCollection nodes, AttributeItem item)
		{
			// Depth-first search by reference on the node tag; it returns the first match, or
			// null.
			foreach (UltraTreeNode node in nodes)
			{
				if (ReferenceEquals(node.Tag, item))
					return node;
				UltraTreeNode found = FindNode(node.Nodes, item);
				if (found != null)
					return found;
			}
			return null;
		}
		//--------------------------------------------------
		void ultraTree1_AfterSelect(object sender, SelectEventArgs e)
		{
			// Ignores multi-node selections and nodes that carry a key; rows added by AddObjects
			// have a null key.
			if (e.NewSelections.Count != 1)
				return;
			UltraTreeNode node = (UltraTreeNode)e.NewSelections[0];
			if ((node.Key != null) && (node.Key.Length > 0))
				return;
			
			UltraTreeNodeColumn descriptionColumn	= node.DisplayColumnSetResolved.Columns["Description"];
			UltraTreeNodeColumn ultraTreeNodeColumn = descriptionColumn;
			object o = node.GetCellValue(ultraTreeNodeColumn);
		}
		//--------------------------------------------------
		void ultraTree1_AfterCellExitEditMode(object sender, AfterCellExitEditModeEventArgs e)
		{
			// Runs only for Value cells on rows whose tag is an attribute.
			AttributeItem value = e.Node.Tag as AttributeItem;
			if ((value != null) &&
				(e.Cell != null) &&
				(e.Cell.Key == "Value"))
			{
				//  Update the value if it changed
				if (value is BoolAttribute)
				{
					// Yes/no attributes are stored as 1/0. Only cell text equal to "true", ignoring case,
					// writes "1"; any other text writes "0".
					value.ValueAsString(0, string.Equals(e.Cell.Value.ToString(), "true", StringComparison.OrdinalIgnoreCase) ? "1" : "0");
				}
				else
				{
					// When the attribute refuses the new text, the cell is reset to the stored
					// value so the tree never shows an unsaved edit.
					if (!value.ValueAsString(0, e.Cell.Value.ToString()))
						e.Cell.Value = value.ValueAsString(0);
				}
			}
		}
		//--------------------------------------------------
		private void button1_Click(object sender, EventArgs e)
		{
			// Rebuilds from the stored values, dropping any cell text that was not written back.
			this.PopulateTree();
		}
		//--------------------------------------------------
		void ultraTree1_AfterCellEnterEditMode(object sender, AfterCellEnterEditModeEventArgs e)
		{
			// Runs for the same rows and cells as the exit handler, so a check editor opens in
			// step with the displayed text.
			if ((e.Node.Tag is AttributeItem) &&
				(e.Cell != null) &&
				(e.Cell.Key == "Value"))
			{
				//  Set the current checked state of the editor
				Infragistics.Win.UltraWinEditors.UltraCheckEditor toggle = e.Cell.EditorControl as UltraCheckEditor;
				// Only a check editor needs its state synced. It is checked only when the cell
				// text is "true", ignoring case.
				if (toggle != null)
					toggle.Checked = string.Equals(e.Cell.Value.ToString(), "true", StringComparison.OrdinalIgnoreCase);
			}
		}
		//--------------------------------------------------
		void ultraTree1_ColumnSetGenerated(object sender, ColumnSetGeneratedEventArgs e)
		{
		}
	}//end class	
}//end namespace
