using System;
using System.Collections.Generic;
using System.Linq;
using CybeVio.Attribute;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;

namespace CybeVio.Indicators
{
    /// <summary>
    /// A plotted series of an indicator and how it is drawn.
    /// </summary>
    public class IndicatorObject
    {
        public string Name { get; internal set; }
        public bool Visible { get; set; }
        public ChartColor Color { get; set; }
        public IndicatorDrawStyle DrawStyle { get; set; }
        public PenStyle PenStyle { get; set; }
        public IndicatorPenWeight PenWeight { get; set; }
        public bool ShowValue { get; set; }
        public ChartBandType BandType { get; set; }
        public ChartValuesList Values { get; internal set; }
        public bool Scaled { get; set; }
        public SeriesMinMaxContribution MinMaxContribution { get; set; }
    }

    /// <summary>
    /// A horizontal line at a fixed value in the indicator's band.
    /// </summary>
    public class IndicatorStaticLine
    {
        public double Value { get; set; }
        public bool Visible { get; set; }
        public ChartColor Color { get; set; }
        public IndicatorDrawStyle DrawStyle { get; set; }
        public PenStyle PenStyle { get; set; }
        public IndicatorPenWeight PenWeight { get; set; }
        public bool ShowValue { get; set; }

        /// <summary>
        /// The chart labels the line's value on the price axis when its value is shown.
        /// </summary>
        public bool ShowLastIndicator => ShowValue;
    }

    /// <summary>
    /// Base of the indicators: DoInitialize declares attributes and series, Reset sizes every
    /// series to the source bars of each security and runs AfterReset, and DoCalculate fills one
    /// security's series from a bar on, answering the last bar it computed.
    /// </summary>
    public abstract class Indicator
    {
        private readonly List<ChartValuesList> _values = new List<ChartValuesList>();
        private readonly List<IndicatorObject> _objects = new List<IndicatorObject>();
        private readonly List<IndicatorStaticLine> _staticLines = new List<IndicatorStaticLine>();
        private bool _initialized;

        protected Indicator(IStrategy strategy, IndicatorSourceType sourceType, string name, string objectID, int helpID)
        {
            Strategy = strategy;
            SourceType = sourceType;
            Name = name;
            ObjectID = objectID;
            HelpID = helpID;
            SourceValues = new ChartValuesList(name);
        }

        public IStrategy Strategy { get; }
        public IndicatorSourceType SourceType { get; }
        public string Name { get; }
        public string ObjectID { get; }
        public int HelpID { get; }

        public Attributes Attributes { get; } = new Attributes();

        public ChartBandType BandType { get; protected set; }

        /// <summary>
        /// The band's scale is taken from the values as they are, not relative to the price.
        /// </summary>
        public bool AbsoluteScale { get; protected set; }

        public int SecurityCount => Strategy.SecurityCount;

        /// <summary>
        /// The source series of each security, as the source type picks it.
        /// </summary>
        protected ChartValuesList SourceValues { get; }

        public IReadOnlyList<ChartValuesList> Values => _values;

        public IReadOnlyList<IndicatorObject> Objects => _objects;

        public IReadOnlyList<IndicatorStaticLine> StaticLines => _staticLines;

        /// <summary>
        /// The series of the given name, or null.
        /// </summary>
        public ChartValuesList GetValues(string name) => _values.FirstOrDefault(v => v.Name == name);

        public void Initialize()
        {
            if (_initialized)
                return;
            _initialized = true;
            DoInitialize();
        }

        public void Reset()
        {
            Initialize();
            ResetSources();
            foreach (ChartValuesList values in _values)
                values.ResetLike(SourceValues);
            AfterReset();
        }

        /// <summary>
        /// Resets and computes every security with bars from its first bar (a chart's reload
        /// hands its studies an empty set before the bars come in).
        /// </summary>
        public void Calculate()
        {
            Reset();
            for (int s = 0; s < SecurityCount; s++)
            {
                IInternalChartValues source = SourceValues[s];
                if (source != null && source.LastBarIndex >= source.FirstBarIndex)
                    DoCalculate(s, source.FirstBarIndex);
            }
        }

        /// <summary>
        /// Computes one security again from the given bar; answers the last bar computed. From
        /// the first bar on, the study starts afresh, as Calculate() does.
        /// </summary>
        public int Calculate(int securityIndex, int fromIndex)
        {
            if (fromIndex > SourceValues[securityIndex]?.FirstBarIndex)
                return DoCalculate(securityIndex, fromIndex);
            Calculate();
            return SourceValues[securityIndex]?.LastBarIndex ?? -1;
        }

        protected virtual void ResetSources()
        {
            SourceValues.Assign(GetSources(SourceType));
        }

        protected IEnumerable<IInternalChartValues> GetSources(IndicatorSourceType sourceType)
        {
            for (int s = 0; s < SecurityCount; s++)
                yield return Strategy.GetSourceValues(s, sourceType);
        }

        protected virtual void DoInitialize()
        {
        }

        protected abstract int DoCalculate(int securityIndex, int fromIndex);

        protected virtual void AfterReset()
        {
        }

        protected ChartValuesList CreateValues(string name)
        {
            var values = new ChartValuesList(name);
            _values.Add(values);
            return values;
        }

        protected void AddObject(string name, bool visible, ChartColor color, IndicatorDrawStyle drawStyle, PenStyle penStyle, IndicatorPenWeight penWeight,
            bool showValue, ChartBandType bandType, ChartValuesList values, bool scaled, SeriesMinMaxContribution minMaxContribution)
        {
            _objects.Add(new IndicatorObject
            {
                Name = name,
                Visible = visible,
                Color = color,
                DrawStyle = drawStyle,
                PenStyle = penStyle,
                PenWeight = penWeight,
                ShowValue = showValue,
                BandType = bandType,
                Values = values,
                Scaled = scaled,
                MinMaxContribution = minMaxContribution
            });
        }

        protected void AddStaticLine(double value, bool visible, ChartColor color, IndicatorDrawStyle drawStyle, PenStyle penStyle, IndicatorPenWeight penWeight, bool showValue)
        {
            _staticLines.Add(new IndicatorStaticLine
            {
                Value = value,
                Visible = visible,
                Color = color,
                DrawStyle = drawStyle,
                PenStyle = penStyle,
                PenWeight = penWeight,
                ShowValue = showValue
            });
        }

        protected PickEnumAttribute<MovingAverageStyle> CreateMAStyle(MovingAverageStyle defaultStyle)
        {
            return new PickEnumAttribute<MovingAverageStyle>(Attributes, null, "MA Style", ObjectID + ".MAStyle", HelpID, defaultStyle);
        }

        protected PickEnumAttribute<MovingAverageStyleEx> CreateMAStyleEx(MovingAverageStyleEx defaultStyle)
        {
            return new PickEnumAttribute<MovingAverageStyleEx>(Attributes, null, "MA Style", ObjectID + ".MAStyle", HelpID, defaultStyle);
        }
    }

    /// <summary>
    /// An indicator that also reads the close values of each security.
    /// </summary>
    public abstract class IndicatorValuesSet : Indicator
    {
        protected IndicatorValuesSet(IStrategy strategy, IndicatorSourceType sourceType, string name, string objectID, int helpID)
            : base(strategy, sourceType, name, objectID, helpID)
        {
            CloseValues = new ChartValuesList(name);
        }

        protected ChartValuesList CloseValues { get; }

        protected override void ResetSources()
        {
            base.ResetSources();
            CloseValues.Assign(GetSources(IndicatorSourceType.MainClose));
        }
    }
}
