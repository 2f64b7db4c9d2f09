/*
 * Edits the indicators and drawings of a chart model through a tree and a set of editors. The
 * constructor builds a flat tree: a "Chart" node tagged with the model, then one node per
 * indicator or drawing, ordered by band. OnCreateControl selects a node, and each selection runs
 * UpdateSelectedProperties, which fills the type, name and attribute editors and lists the
 * object's lines. Selecting a line loads its settings into the editors, whose change handlers
 * write values back into whichever line or object is selected at that moment. Ticking an indicator
 * node switches it on or off together with the drawings in its band.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using CybeVio;
using CybeVio.ChartControl;
using CybeVio.Interfaces;
using CybeVio.WinControl;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Win.UltraWinListView;
using CybeVio.ChartControl.ChartRenderer;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.CybeVio;

namespace caltaVan.UI.CybeVioUI
{
    public partial class CybeVioProperties : Forms.BaseForm
    {
        public ChartModel Model { get; }
        public List<ChartObject> ChartObjects { get; }
        private readonly ICybeVioPropertiesHost _host;
        /// <summary>
        /// True until the constructor finishes, so setting each node's initial check state does not
        /// reach treeChartObjects_AfterCheck and write Active back into the indicators.
        /// </summary>
        private bool _init = true;

        /// <summary>
        /// Dialog over a live chart: every editor handler writes straight into the chart objects
        /// and lines, so there is no apply or cancel step; closing only returns OK. It lists the
        /// model's indicators and drawings, with <paramref name="selected"/> (when listed) chosen.
        /// </summary>
        public CybeVioProperties(ChartModel model, ChartObject selected, ICybeVioPropertiesHost host)
        {
            Model = model;
            ChartObjects = model.Objects.Where(o => o is ChartIndicator || o is ChartDrawingObject).ToList();
            _host = host;
            // Position in the unordered ChartObjects list, or -1 when the passed object is null or
            // is neither an indicator nor a drawing.
            var selectedIndex = ChartObjects.IndexOf(selected);

            // -1 means no object node matched, so OnCreateControl falls back to the first node,
            // the "Chart" node.
            InitialSelectedIndex = -1;

            InitializeComponent();

            // The combos list raw enum values; their handlers turn the shown text back into the
            // enum with a case-insensitive parse.
            comboPenStyles.DataSource = Enum.GetValues(typeof(PenStyle));
            comboPenWeights.DataSource = Enum.GetValues(typeof(IndicatorPenWeight));

            treeChartObjects.Override.ReserveCheckBoxSpace = Infragistics.Win.DefaultableBoolean.True;


            // The model's node uses key "-1" so it cannot clash with the "0", "1", … keys of
            // object nodes. All nodes sit at the top level, and UpdateSelectedProperties
            // recognises this one by its ChartModel tag.
            UltraTreeNode node = treeChartObjects.Nodes.Add("-1", "Chart");
            node.Override.NodeStyle = NodeStyle.Standard;
            node.Tag = Model;

            if (ChartObjects.Count > 0) {
                // Sorts by band order and breaks ties by position in ChartObjects. With A (band
                // 2), B (band 0) and C (band 2), the result is B, A, C, keyed "0", "1" and "2".
                var orderedChartObjects = ChartObjects
                    .OrderBy(o => Model.BandOrder(o.BandOwner))  // first order by band order
                    .ThenBy(o => ChartObjects.IndexOf(o))              // second order by relative order in ChartObjects
                    .ToList();

                for (int i = 0; i < ChartObjects.Count; i++)
                {
                    var chartObject = orderedChartObjects[i];
                    var newNode = treeChartObjects.Nodes
                        .Add(i.ToString(), chartObject.Name);

                    newNode.Tag = chartObject;

                    // Only indicators other than security indicators get a check box, so only they
                    // can be switched on or off from the tree.
                    if (chartObject is ChartIndicator ci && !(chartObject is SecurityIndicator))
                    {
                        newNode.Override.NodeStyle = NodeStyle.CheckBox;
                        newNode.CheckedState = chartObject.Active
                            ? CheckState.Checked
                            : CheckState.Unchecked;
                    }
                    else
                    {
                        newNode.Override.NodeStyle = NodeStyle.Standard;
                    }

                    // Compares original positions but stores the ordered position i, since i is
                    // the node key. In the example above, a selected A has original index 0 and
                    // becomes InitialSelectedIndex 1.
                    if (ChartObjects.IndexOf(chartObject) == selectedIndex)
                    {
                        InitialSelectedIndex = i;
                    }
                }

            }

            _init = false;
        }

        private int InitialSelectedIndex { get; }

        /// <summary>
        /// True when, after resetting the chart defaults, the user asked for this chart to be
        /// reset to them too; the chart's window then replaces itself once the dialog is closed.
        /// </summary>
        public bool ResetCurrentChartsToDefaults { get; private set; }

        /// <summary>
        /// The chart windows' defaults go back to a new chart's (no saved preferences) and are
        /// saved with the layout; then the user is asked whether this chart takes them too.
        /// </summary>
        private void btnResetDefaults_Click(object sender, EventArgs e)
        {
            _host.SaveDefaultSettingsForCharts(new Settings(FormTypeEnum.ChartsWpfForm, true), saveToFile: true);

            using var ask = new ResetDefaultProfileForm();
            if (ask.ShowDialog(this) != DialogResult.Yes)
                return;

            ResetCurrentChartsToDefaults = true;
            DialogResult = DialogResult.OK;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Selection waits until the controls exist. Setting Selected raises AfterSelect, and
            // that event is what first fills the editors.
            if (DesignMode || treeChartObjects.Nodes.Count <= 0)
            {
                return;
            }

            UltraTreeNode nodeToSelect;
            if (InitialSelectedIndex != -1)
            {
                nodeToSelect = treeChartObjects.GetNodeByKey(InitialSelectedIndex.ToString());
            }
            else
            {
                nodeToSelect = treeChartObjects.Nodes[0];
            }

            nodeToSelect.Selected = true;

            treeChartObjects.ActiveNode = nodeToSelect;
        }

        private void UpdateSelectedProperties()
        {
            SelectedNodesCollection selectedNodes = treeChartObjects.SelectedNodes;
            if (selectedNodes.Count == 1)
            {
                UltraTreeNode node = selectedNodes[0];

                bool isChart = node.Tag is ChartModel;
                bool isSecurityIndicator = node.Tag is SecurityIndicator;

                // Indexing SelectedNodes[0].Tag works because every node is tagged either with the
                // model or with a ChartObject.
                ChartObject chartObject = isChart ? null : (ChartObject)node.Tag;

                textObjectType.Text = isChart ? "Chart" : chartObject.ObjectTypeName;

                textFriendlyName.Text = isChart ? "Chart" : chartObject.Name;
                // The chart's name and a security indicator's name cannot be edited. Assigning
                // Text above raises textFriendlyName_ValueChanged, which stores the same name back
                // into the object.
                textFriendlyName.ReadOnly = isChart | isSecurityIndicator;

                // The chart node edits the model profile's attributes, not those of an object.
                cybeVioAttributes1.Attributes = isChart ? Model.Profile.Attributes : chartObject.Attributes;

                listSeries.Items.Clear();

                if (!isChart)
                {
                    var indicator = chartObject as ChartIndicator;
                    if (indicator != null)
                    {
                        // Each list item carries the series in its Tag, and the line editors work
                        // on that Tag.
                        for (int i = 0; i < indicator.SeriesCnt; i++)
                            listSeries.Items.Add(new UltraListViewItem(indicator.Series(i).DisplayName, null, indicator.Series(i)));
                    }
                    else if (chartObject is ChartDrawingObject drawingObject)
                    {
                        // A drawing is drawn in one pen, so it is its own one line.
                        listSeries.Items.Add(new UltraListViewItem(drawingObject.Name, null, drawingObject));
                    }
                }

                // A security indicator still lists its lines, but the editors stay disabled and no
                // line is selected for it.
                if (listSeries.Items.Count > 0 && !isSecurityIndicator)
                {
                    EnableSeriesProperties(true);

                    // Selecting the first line raises listSeries_ItemSelectionChanged, which loads
                    // that line's settings into the editors.
                    listSeries.SelectedItems.Add(listSeries.Items[0], true);
                }
                else
                {
                    EnableSeriesProperties(false);
                }
            }
        }

        private void listSeries_ItemSelectionChanged(object sender, Infragistics.Win.UltraWinListView.ItemSelectionChangedEventArgs e)
        {
            if (e.SelectedItems.Count == 0)
                return;

            // The Tag is the series or the drawing stored by UpdateSelectedProperties. The direct
            // cast requires it to be an IChartLine.
            IChartLine chartLine = (IChartLine)e.SelectedItems[0].Tag;
            if (chartLine != null)
            {
                checkVisible.Checked = chartLine.Visible;
                checkAxisIndicator.Checked = chartLine.ShowLastIndicator;

                EnableSeriesProperties(true);

                textDisplayName.Text = string.IsNullOrEmpty(chartLine.DisplayName) ?
                    string.Empty : chartLine.DisplayName;

                // The shown color comes from the line's color passed through Model.ColorMap.
                // comboColor_ColorChanged writes the picker's ARGB value straight back without
                // that mapping.
                comboColor.Color = Color.FromArgb(Model.ColorMap(chartLine.Color).ToArgb());
                comboPenStyles.Text = chartLine.PenStyle.ToString();
                comboPenWeights.Text = chartLine.PenWeight.ToString();
            }
            else
            {
                EnableSeriesProperties(false);
            }
        }

        /// <summary>
        /// Enables or disables every line editor, the line list included.
        /// </summary>
        private void EnableSeriesProperties(bool enable)
        {
            // Clearing the editors hides values left over from the previous line. The change
            // events this raises write nothing, because empty text fails to parse and the checks
            // find no selected line with a non-null Tag.
            if (!enable)
            {
                comboPenStyles.Text = string.Empty;
                comboPenWeights.Text = string.Empty;
            }

            comboColor.Enabled = enable;
            comboPenStyles.Enabled = enable;
            comboPenWeights.Enabled = enable;
            comboColor.Enabled = enable;
            checkVisible.Enabled = enable;
            checkAxisIndicator.Enabled = enable;
            listSeries.Enabled = enable;

            if (!enable)
            {
                checkVisible.Checked = enable;
                checkAxisIndicator.Checked = enable;
            }
        }

        private void comboColor_ColorChanged(object sender, EventArgs e)
        {
            if (listSeries.SelectedItems.Count == 0)
                return;
            IChartLine chartLine = listSeries.SelectedItems[0].Tag as IChartLine;
            // Casts the picker's ARGB integer to ChartColor.
            if (chartLine != null)
                chartLine.Color = (ChartColor)comboColor.Color.ToArgb();
        }

        private void treeChartObjects_AfterSelect(object sender, SelectEventArgs e)
        {
            UpdateSelectedProperties();
        }

        private void comboPenStyles_ValueChanged(object sender, EventArgs e)
        {
            if (listSeries.SelectedItems.Count == 0)
                return;
            IChartLine chartLine = listSeries.SelectedItems[0].Tag as IChartLine;
            PenStyle penStyle;
            // When the text does not name a PenStyle, for example the empty text left by
            // EnableSeriesProperties(false), the line is left unchanged.
            if (chartLine != null && Enum.TryParse(comboPenStyles.Text, true, out penStyle))
                chartLine.PenStyle = penStyle;
        }

        private void comboPenWeights_ValueChanged(object sender, EventArgs e)
        {
            if (listSeries.SelectedItems.Count == 0)
                return;
            IChartLine chartLine = listSeries.SelectedItems[0].Tag as IChartLine;
            IndicatorPenWeight penWeight;
            // Same rule as pen styles: only text that parses as an IndicatorPenWeight is written.
            if (chartLine != null && Enum.TryParse(comboPenWeights.Text, true, out penWeight))
                chartLine.PenWeight = penWeight;
        }

        private void checkVisible_CheckedChanged(object sender, EventArgs e)
        {
            if (listSeries.SelectedItems.Count == 0)
                return;
            IChartLine chartLine = listSeries.SelectedItems[0].Tag as IChartLine;
            if (chartLine != null)
                chartLine.Visible = checkVisible.Checked;
        }

        private void checkAxisIndicator_CheckedChanged(object sender, EventArgs e)
        {
            if (listSeries.SelectedItems.Count == 0)
                return;
            IChartLine chartLine = listSeries.SelectedItems[0].Tag as IChartLine;
            if (chartLine != null)
                chartLine.ShowLastIndicator = checkAxisIndicator.Checked;
        }

        private void textFriendlyName_ValueChanged(object sender, EventArgs e)
        {
            // A blank or whitespace-only name is ignored, so clearing the box keeps the object's
            // previous name.
            if (string.IsNullOrWhiteSpace(textFriendlyName.Text))
                return;
            if (treeChartObjects.SelectedNodes.Count == 1)
            {
                // On the "Chart" node the Tag is the model, not a ChartObject, so nothing is
                // renamed.
                ChartObject chartObject = treeChartObjects.SelectedNodes[0].Tag as ChartObject;
                if (chartObject != null)
                    chartObject.Name = textFriendlyName.Text;
            }
        }

        private void textDisplayName_ValueChanged(object sender, EventArgs e)
        {
            if (listSeries.SelectedItems.Count == 0)
                return;
            // Unlike the friendly name, an empty display name is written through.
            IChartLine chartLine = listSeries.SelectedItems[0].Tag as IChartLine;
            if (chartLine != null)
                chartLine.DisplayName = textDisplayName.Text;
        }

        private void treeChartObjects_AfterCheck(object sender, NodeEventArgs e)
        {
            if (_init)
                return;

            UltraTreeNode node = e.TreeNode;
            object tag = node.Tag;
            ChartIndicator indicator = tag as ChartIndicator;
            // Only indicator nodes carry check boxes, but the cast also skips any other node.
            if (indicator != null)
            {
                // Every drawing whose BandOwner is the same instance as the indicator's follows
                // its check state. Unchecking an indicator in band X therefore also deactivates
                // every drawing on band X.
                var drawingObjects = ChartObjects
                    .Where(o => ReferenceEquals(o.BandOwner, indicator.BandOwner) && o is ChartDrawingObject);
                foreach (var drawingObject in drawingObjects)
                    drawingObject.Active = e.TreeNode.CheckedState == CheckState.Checked;

                // The indicator itself is updated after its band's drawings.
                indicator.Active = e.TreeNode.CheckedState == CheckState.Checked;
            }
        }
    }
}
