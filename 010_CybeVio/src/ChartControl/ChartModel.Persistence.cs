using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// The chart model's saved state and data hooks: the indicator set and the drawings of each
    /// symbol as XML, where chart data comes from, and the trade and position refresh after new
    /// bars.
    /// </summary>
    public partial class ChartModel
    {
        /// <summary>
        /// Loads the bars of a symbol; without one the chart makes an empty set of its own.
        /// </summary>
        public IChartDataController DataController { get; set; }

        #region Indicator set

        /// <summary>
        /// Writes the studies (object id, name, band, settings and the look of each line) under an
        /// INDICATOR_SET node.
        /// </summary>
        public void SaveIndicatorsToNode(BaseClasses.XmlPersistNode node)
        {
            node.Name = "INDICATOR_SET";
            foreach (var indicator in Indicators)
            {
                if (indicator.Indicator == null)
                    continue;

                var child = node.AddNode("INDICATOR");
                child["OBJECTID"] = indicator.ObjectID;
                child["NAME"] = indicator.Name;
                child["BAND"] = ChartBands.IndexOf(indicator.BandOwner).ToString(CultureInfo.InvariantCulture);
                indicator.Indicator.Attributes.SaveAttributes(child);
                for (int i = 0; i < indicator.SeriesCnt; i++)
                {
                    var series = indicator.Series(i);
                    var line = child.AddNode("LINE");
                    line["COLOR"] = ((int)series.Color).ToString(CultureInfo.InvariantCulture);
                    line["STYLE"] = series.PenStyle.ToString();
                    line["WEIGHT"] = series.PenWeight.ToString();
                    line.SetBoolAttr("VISIBLE", series.Visible);
                    line.SetBoolAttr("SHOWVALUE", series.ShowLastIndicator);
                }
            }
        }

        /// <summary>
        /// Applies the saved settings, line looks and name to the studies on the chart with the same object id,
        /// in order, and adds the studies the chart lacks through the indicator factory (unknown ids
        /// are skipped). A set lists its studies either directly (INDICATOR nodes with their BAND
        /// index) or grouped in BAND nodes (the PRICE band, or one band per other BAND node).
        /// True when the node named at least one study.
        /// </summary>
        public bool LoadIndicatorsFromNode(BaseClasses.XmlPersistNode node)
        {
            bool any = false;
            var unmatched = Indicators.Where(i => i.Indicator != null).ToList();
            var bands = new Dictionary<string, ChartBand>(StringComparer.OrdinalIgnoreCase);
            foreach (var (child, bandKey, bandSize) in IndicatorNodes(node))
            {
                var objectId = child["OBJECTID"];
                var indicator = unmatched.FirstOrDefault(i => i.ObjectID == objectId);
                if (indicator != null)
                {
                    unmatched.Remove(indicator);
                    indicator.Indicator.Attributes.ReadAttributes(child);
                    ReadLines(indicator, child);
                    indicator.Refresh();
                    if (!string.IsNullOrEmpty(child["NAME"]))
                        indicator.Name = child["NAME"];
                    any = true;
                    continue;
                }

                if (string.IsNullOrEmpty(objectId))
                    continue;

                bool onPrice = bandKey == "0" || string.Equals(bandKey, "PRICE", StringComparison.OrdinalIgnoreCase);
                ChartBand band = onPrice ? BandPrice : bandKey != null && bands.TryGetValue(bandKey, out var known) ? known : null;
                var added = AddIndicator(objectId, band, child);
                if (added == null)
                    continue;
                ReadLines(added, child);
                if (!string.IsNullOrEmpty(child["NAME"]))
                    added.Name = child["NAME"];

                if (band == null && bandKey != null && added.BandOwner != BandPrice)
                    bands[bandKey] = added.BandOwner;
                // A grouped set gives its band's share of the height as a fraction (SIZE_PCT).
                if (double.TryParse(bandSize, NumberStyles.Float, CultureInfo.InvariantCulture, out var share))
                    added.BandOwner.Percent = share * 100;
                any = true;
            }

            if (any)
                Invalidate();
            return any;
        }

        /// <summary>
        /// Gives the study's lines, in order, the looks saved in its LINE nodes.
        /// </summary>
        private static void ReadLines(ChartIndicator indicator, BaseClasses.XmlPersistNode node)
        {
            int i = 0;
            for (int n = 0; n < node.NodeCount && i < indicator.SeriesCnt; n++)
            {
                var line = node[n];
                if (line.Name != "LINE")
                    continue;

                var series = indicator.Series(i++);
                if (int.TryParse(line["COLOR"], NumberStyles.Integer, CultureInfo.InvariantCulture, out var color))
                    series.Color = (ChartColor)color;
                if (Enum.TryParse(line["STYLE"], out PenStyle penStyle))
                    series.PenStyle = penStyle;
                if (Enum.TryParse(line["WEIGHT"], out IndicatorPenWeight penWeight))
                    series.PenWeight = penWeight;
                series.Visible = line.GetBoolAttr("VISIBLE", series.Visible);
                series.ShowLastIndicator = line.GetBoolAttr("SHOWVALUE", series.ShowLastIndicator);
            }
        }

        private static IEnumerable<(BaseClasses.XmlPersistNode Node, string BandKey, string BandSize)> IndicatorNodes(BaseClasses.XmlPersistNode node)
        {
            for (int n = 0; n < node.NodeCount; n++)
            {
                var child = node[n];
                if (string.Equals(child.Name, "BAND", StringComparison.OrdinalIgnoreCase))
                {
                    var bandKey = child["NAME"] ?? "BAND" + n.ToString(CultureInfo.InvariantCulture);
                    for (int i = 0; i < child.NodeCount; i++)
                        yield return (child[i], bandKey, child["SIZE_PCT"]);
                }
                else
                {
                    yield return (child, child["BAND"], null);
                }
            }
        }

        #endregion

        #region Drawings

        /// <summary>
        /// Deletes the selected object when it can go: a drawn order starts its deletion (its
        /// handlers may refuse), a drawing or a study is removed from the chart. True when one was
        /// taken in hand.
        /// </summary>
        public bool TryDeleteSelectedObject()
        {
            switch (SelectedObj)
            {
                case OrderDrawingData:
                    StartTradeDeletion();
                    return true;
                case ChartDrawingObject drawing:
                    RemoveObject(drawing);
                    UnselectDrawingObject();
                    SaveDrawingObjects();
                    return true;
                case ChartIndicator indicator when !indicator.IsSecurityIndicator:
                    RemoveIndicator(indicator);
                    SelectedObj = null;
                    return true;
                case IDeletable deletable:
                    deletable.Delete();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Keeps the drawings of the symbol (tool type, band, pivots, pen) and the pen the chart
        /// draws new ones in under the symbol in the drawings file shared by all charts, and writes
        /// the file.
        /// </summary>
        public void SaveDrawingObjects()
        {
            if (string.IsNullOrEmpty(_symbol))
                return;

            var node = new BaseClasses.XmlPersistNode("SYMBOL");
            node["NAME"] = _symbol;
            DrawingPersistenceProperties.PopulateNode(node);
            foreach (var drawing in Objects.OfType<ChartDrawingObject>())
            {
                var child = node.AddNode("DRAWING");
                child["TYPE"] = drawing.GetType().FullName;
                child["BAND"] = ChartBands.IndexOf(drawing.BandOwner).ToString(CultureInfo.InvariantCulture);
                child["PIVOTS"] = string.Join(";", drawing.Pivots.Select(p => string.Create(CultureInfo.InvariantCulture, $"{p.X:R},{p.Y:R}")));
                child["COLOR"] = ((int)drawing.Color).ToString(CultureInfo.InvariantCulture);
                child["STYLE"] = drawing.StylePen.ToString();
                child["WEIGHT"] = drawing.StyleWeight.ToString();
                if (drawing is ChartTextNote note)
                    child["TEXT"] = note.Text;
            }

            lock (_drawObjectsFileLock)
            {
                SymbolsDrawObjectNodes[_symbol] = node;

                var file = new BaseClasses.XmlPersistFile("DRAWINGS");
                foreach (var pair in SymbolsDrawObjectNodes)
                {
                    var symbolNode = file.AddNode("SYMBOL");
                    symbolNode["NAME"] = pair.Key;
                    var pen = new DrawingPersistenceProperties();
                    pen.LoadValues(pair.Value);
                    pen.PopulateNode(symbolNode);
                    for (int i = 0; i < pair.Value.NodeCount; i++)
                        CopyNode(pair.Value[i], symbolNode.AddNode(pair.Value[i].Name));
                }

                Directory.CreateDirectory(Path.GetDirectoryName(DrawingObjectsFile) ?? ".");
                file.SaveToXmlFile(DrawingObjectsFile);
                DrawingObjectsXmlFile = file;
            }
        }

        /// <summary>
        /// Replaces the drawings on the chart with the ones kept for its symbol, and the pen for new
        /// ones with the one kept with them (the drawings file is read once).
        /// </summary>
        public void LoadDrawingObjects()
        {
            foreach (var drawing in Objects.OfType<ChartDrawingObject>().ToList())
                RemoveObject(drawing);

            if (string.IsNullOrEmpty(_symbol))
                return;

            BaseClasses.XmlPersistNode node;
            lock (_drawObjectsFileLock)
            {
                if (DrawingObjectsXmlFile == null && File.Exists(DrawingObjectsFile))
                {
                    var file = new BaseClasses.XmlPersistFile();
                    if (file.LoadFromString(File.ReadAllText(DrawingObjectsFile), false) != null)
                    {
                        DrawingObjectsXmlFile = file;
                        for (int i = 0; i < file.NodeCount; i++)
                        {
                            var name = file[i]["NAME"];
                            if (!string.IsNullOrEmpty(name))
                                SymbolsDrawObjectNodes[name] = file[i];
                        }
                    }
                }

                if (!SymbolsDrawObjectNodes.TryGetValue(_symbol, out node))
                    return;
            }

            DrawingPersistenceProperties.LoadValues(node);

            for (int i = 0; i < node.NodeCount; i++)
            {
                var child = node[i];
                var attr = RegisteredDrawingObjectAttributes.FirstOrDefault(a => a.TypeOf?.FullName == child["TYPE"]);
                var constructor = attr?.TypeOf.GetConstructor(ChartDrawingObject.ConstructorParams);
                int bandIndex = int.TryParse(child["BAND"], NumberStyles.Integer, CultureInfo.InvariantCulture, out var b) ? b : 0;
                var band = bandIndex >= 0 && bandIndex < ChartBands.Count ? ChartBands[bandIndex] : BandPrice;
                if (constructor == null)
                    continue;

                var drawing = (ChartDrawingObject)constructor.Invoke(new object[] { this, band, ChartPoint.Empty, ChartPoint.Empty });
                var pivots = (child["PIVOTS"] ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries);
                for (int p = 0; p < pivots.Length; p++)
                {
                    var xy = pivots[p].Split(',');
                    if (xy.Length == 2
                        && double.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                        && double.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                    {
                        drawing.SetPivot(p, new AxisPoint(x, y), true);
                    }
                }

                if (int.TryParse(child["COLOR"], NumberStyles.Integer, CultureInfo.InvariantCulture, out var color))
                    drawing.SetColor((ChartColor)color);
                if (Enum.TryParse(child["STYLE"], out PenStyle penStyle))
                    drawing.SetStyle(penStyle);
                if (Enum.TryParse(child["WEIGHT"], out IndicatorPenWeight penWeight))
                    drawing.SetStyle(penWeight);
                if (drawing is ChartTextNote note)
                    note.Text = child["TEXT"] ?? string.Empty;
            }

            Invalidate();
        }

        private static void CopyNode(BaseClasses.XmlPersistNode from, BaseClasses.XmlPersistNode to)
        {
            foreach (var key in new[] { "TYPE", "BAND", "PIVOTS", "COLOR", "STYLE", "WEIGHT", "TEXT" })
            {
                if (from[key] != null)
                    to[key] = from[key];
            }
        }

        #endregion

        #region Trades and positions

        /// <summary>
        /// After new bars the trades are placed again: the order price range and the drawn orders
        /// follow the new bars.
        /// </summary>
        private void LoadTrades()
        {
            CalculateMinMaxOrderPrice();
            Dirty = true;
        }

        /// <summary>
        /// After new bars the positions' P&amp;L on the price axis is priced again.
        /// </summary>
        private void LoadCustodianPositions()
        {
            if (Positions != null)
                ClearPnlCache();
        }

        /// <summary>
        /// A trade's mark sits at the centre of the bar that holds its time.
        /// </summary>
        private void AdjustOrderShadowPosition(ChartTrade order, ref int xPos)
        {
            var dates = MainSecurity?.ValuesSet?.DateValues;
            if (dates == null || dates.Count == 0 || BottomAxis.DTAxisType != DTAxisType.Ticks)
                return;

            int index = dates.IndexOf(order.DateAsOADate, true);
            if (index >= 0)
                xPos = BottomAxis.CalcXPosIndex(index);
        }

        /// <summary>
        /// An OTOCO order is shown at its stop price when it has one (its stop leg triggers it).
        /// </summary>
        private static void CalculateStopLimitOrderPrice(ChartTrade trade, ref decimal price)
        {
            if (trade.StopPrice != 0)
                price = trade.StopPrice;
        }

        /// <summary>
        /// The chart follows a new visible range of its main security: with updateScroll the
        /// scroll bar too; then it repaints.
        /// </summary>
        public void ChartUpdate(ValuesSet sender, bool updateScroll)
        {
            if (!ReferenceEquals(sender, MainSecurity?.ValuesSet))
                return;

            if (updateScroll)
                AdjustChart(true);

            Dirty = true;
            Invalidate();
        }

        #endregion
    }
}
