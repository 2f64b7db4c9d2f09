/*
 * Holds one labelled row of ten long values for a chart, each exposed as its own property that
 * raises change notifications so bound views update value by value; SetValue and SetValues let
 * callers write by position rather than by property name, and every write goes through those
 * properties.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace caltaVan.UI.LevelII;

public class MmChartSource : ObservableObject
{
    /// <summary>
    /// Plain auto-property: changing Label raises no PropertyChanged, unlike the ValueN properties.
    /// </summary>
    public string Label { get; set; }
    private long _value0;
    public long Value0
    {
        get => _value0;
        // SetProperty stores the value and raises PropertyChanged only when it differs from the
        // current one, so writing an unchanged number notifies nothing.
        set => SetProperty(ref _value0, value);
    }
    private long _value1;
    public long Value1
    {
        get => _value1;
        set => SetProperty(ref _value1, value);
    }
    private long _value2;
    public long Value2
    {
        get => _value2;
        set => SetProperty(ref _value2, value);
    }
    private long _value3;
    public long Value3
    {
        get => _value3;
        set => SetProperty(ref _value3, value);
    }
    private long _value4;
    public long Value4
    {
        get => _value4;
        set => SetProperty(ref _value4, value);
    }
    private long _value5;
    public long Value5
    {
        get => _value5;
        set => SetProperty(ref _value5, value);
    }
    private long _value6;
    public long Value6
    {
        get => _value6;
        set => SetProperty(ref _value6, value);
    }
    private long _value7;
    public long Value7
    {
        get => _value7;
        set => SetProperty(ref _value7, value);
    }
    private long _value8;
    public long Value8
    {
        get => _value8;
        set => SetProperty(ref _value8, value);
    }
    private long _value9;
    public long Value9
    {
        get => _value9;
        set => SetProperty(ref _value9, value);
    }

    public void SetValue(int idx, long value)
    {
        // Indices outside 0 to 9, negatives included, match no case and are dropped without error.
        switch (idx)
        {
            case 0: Value0 = value; break;
            case 1: Value1 = value; break;
            case 2: Value2 = value; break;
            case 3: Value3 = value; break;
            case 4: Value4 = value; break;
            case 5: Value5 = value; break;
            case 6: Value6 = value; break;
            case 7: Value7 = value; break;
            case 8: Value8 = value; break;
            case 9: Value9 = value; break;
        }
    }

    /// <summary>
    /// Writes values into consecutive slots starting at startIndex, and SetValue skips any slot
    /// past 9; for example, startIndex 8 with three values sets Value8 and Value9 and drops the
    /// third.
    /// </summary>
    public void SetValues(int startIndex, ReadOnlySpan<long> values)
    {
        for (var i = 0; i < values.Length; i++)
            SetValue(startIndex + i, values[i]);
    }
}
