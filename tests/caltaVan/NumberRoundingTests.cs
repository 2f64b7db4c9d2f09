using caltaVan.Core.Columns;
using caltaVan.Core.Utils;

namespace DalmeTix.Tests.caltaVan;

// Stepping a price or quantity up and down to the next multiple of the step, as the number boxes do.
public class NumberRoundingTests
{
    [Theory]
    [InlineData("1.23", "0.05", "1.25", "1.20")]
    [InlineData("1.25", "0.05", "1.30", "1.20")]
    [InlineData("-1.23", "0.05", "-1.20", "-1.25")]
    [InlineData("10", "0.01", "10.01", "9.99")]
    public void DecimalStepsToTheNeighbouringMultiple(string value, string step, string next, string prev)
    {
        var provider = new DecimalNumberRoundingProvider();
        decimal Parse(string text) => decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

        Assert.Equal(Parse(next), provider.CalculateNext(Parse(value), Parse(step)));
        Assert.Equal(Parse(prev), provider.CalculatePrev(Parse(value), Parse(step)));
        Assert.Throws<ArgumentOutOfRangeException>(() => provider.CalculateNext(Parse(value), 0m));
    }

    [Theory]
    [InlineData(7, 10, 5)]
    [InlineData(10, 15, 5)]
    [InlineData(-7, -5, -10)]
    [InlineData(-10, -5, -15)]
    [InlineData(0, 5, -5)]
    public void IntegerStepsToTheNeighbouringMultiple(int value, int next, int prev)
    {
        var provider = new IntNumberRoundingProvider();

        Assert.Equal(next, provider.CalculateNext(value, 5));
        Assert.Equal(prev, provider.CalculatePrev(value, 5));
    }

    // A column's number format taken apart for the format palette and built again (twice, as each
    // edit re-reads the column) shows the same percent: a standard "P" scales the value by 100, the
    // escaped "\%" of the percent columns does not.
    [Theory]
    [InlineData("P2", "1,250.00%")]
    [InlineData(@"#,##0.00\%;-#,##0.00\%", "12.50%")]
    public void APercentFormatRebuiltShowsTheSamePercent(string format, string shown)
    {
        var rebuilt = ColumnNumericFormat.Build(ColumnNumericFormat.Parse(format));
        Assert.Equal(shown, 12.5m.ToString(rebuilt, System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(rebuilt, ColumnNumericFormat.Build(ColumnNumericFormat.Parse(rebuilt)));
    }
}
