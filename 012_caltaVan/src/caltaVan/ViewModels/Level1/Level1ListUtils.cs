/*
 * Builds the column layout for the Level 1 grid by reflecting over the Level1Data properties that
 * Level1ViewModel also declares. GenerateGroupedColumns makes one Column per such property, taking
 * header, description and format from data annotations and choosing alignment and column type from
 * the property's type, then arranges the columns into named groups. GenerateColumnDefinition
 * flattens those groups, drops shared duplicates and numbers the columns in order. The groups and
 * the flat list hold the same Column objects, so setting Index through the flat list also sets it
 * for the grouped columns.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using caltaVan.Core.Columns;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.ViewModels.Level1;

public static class Level1ListUtils
{
    /// <summary>
    /// Numeric CLR types: a property of one of these types is right-aligned and, unless its name is
    /// in HumanizedProperties, typed as Number. Nullable forms such as double? are distinct Type
    /// objects and do not match.
    /// </summary>
    private static readonly HashSet<Type> TypesForRightAlignment =
    [
        typeof(double),
        typeof(float),
        typeof(decimal),
        typeof(int),
        typeof(long),
        typeof(short),
    ];

    /// <summary>
    /// ToColumnType checks these names first, ignoring case, so a numeric Volume property becomes
    /// Humanize rather than Number.
    /// </summary>
    private static readonly HashSet<string> HumanizedProperties = ["Volume"];

    /// <summary>
    /// Names here get the Number type whatever their property type; with the set empty, only the
    /// type check in ToColumnType applies.
    /// </summary>
    private static readonly HashSet<string> NumberProperties = [];

    /// <summary>
    /// Each call builds new Column objects, so every Level1BindingList receives its own definition
    /// through its property initializer.
    /// </summary>
    public static ColumnDefinitionViewModel GenerateColumnDefinition()
    {
        var group = GenerateGroupedColumns().ToList();
        // DayChanged and DayPercentageChanged are the same objects in the General and Changes
        // groups, so only their first occurrence is kept in this flattened list.
        var columns = group.SelectMany(x => x.Columns).Distinct().ToList();

        var index = 0;
        // Indexes run in group order. A column shared by two groups is numbered at its first
        // position.
        foreach (var column in columns)
        {
            column.Index = index++;
        }

        return new ColumnDefinitionViewModel
        {
            Groups = group,
            Columns = new BindingList<Column>(columns),
        };
    }

    /// <summary>
    /// Chooses by priority: humanized names, then listed number names, then a numeric property
    /// type, else Default; a double property yields Number and a string property yields Default.
    /// </summary>
    private static ColumnType ToColumnType(PropertyInfo property)
    {
        if (HumanizedProperties.Contains(property.Name, StringComparer.InvariantCultureIgnoreCase))
        {
            return ColumnType.Humanize;
        }

        if (NumberProperties.Contains(property.Name, StringComparer.InvariantCultureIgnoreCase))
        {
            return ColumnType.Number;
        }

        if (TypesForRightAlignment.Contains(property.PropertyType))
        {
            return ColumnType.Number;
        }

        return ColumnType.Default;
    }

    /// <summary>
    /// Being an iterator, this runs only when enumerated; GenerateColumnDefinition calls ToList
    /// once, so one call builds the groups a single time.
    /// </summary>
    private static IEnumerable<GroupedColumns> GenerateGroupedColumns()
    {
        // Symbol is created by hand, pinned left with sort index 0, and excluded from the
        // reflection loop below so it appears only once.
        var columns = new List<Column>
        {
            new Column
            {
                Header = "Symbol",
                Binding = "Symbol",
                SortIndex = 0,
                FixedPosition = FixedPosition.Left,
            },
        };

        var type = typeof(Level1Data);
        var vmType = typeof(Level1ViewModel);

        foreach (var property in type.GetProperties().Where(p => p.Name != "Symbol" && vmType.GetProperty(p.Name) != null).OrderBy(p => p.Name))
        {
            var attributes = property.GetCustomAttributes(true);
            var displayNameAttribute = attributes.OfType<DisplayNameAttribute>().FirstOrDefault();
            var descriptionAttribute = attributes.OfType<DescriptionAttribute>().FirstOrDefault();
            var displayFormatAttribute = attributes.OfType<DisplayFormatAttribute>().FirstOrDefault();

            // Annotations are optional: the header falls back to the property name, and
            // description and format fall back to empty strings.
            var header = displayNameAttribute?.DisplayName ?? property.Name;
            var description = descriptionAttribute?.Description ?? string.Empty;
            var format = displayFormatAttribute?.DataFormatString ?? string.Empty;

            // Alignment uses the same type set as ToColumnType, so a humanized numeric column is
            // still right-aligned.
            var alignment = TypesForRightAlignment.Contains(property.PropertyType)
                ? ColumnContentAlignment.Right
                : ColumnContentAlignment.Left;

            var column = new Column
            {
                Header = header,
                Description = description,
                Format = format,
                Binding = property.Name,
                Alignment = alignment,
                IsFlashEnabled = true,
                Type = ToColumnType(property),
            };

            columns.Add(column);
        }

        // Looks a column up by its binding name; the lists below use it to place the reflected
        // columns into groups in display order.
        Column? Find(string binding) => columns.FirstOrDefault(x => x.Binding == binding);

        var general = new GroupedColumns("General")
        {
            Columns = new List<Column>
                {
                    Find("Symbol")!,
                    Find("DayChanged")!,
                    Find("DayPercentageChanged")!,
                    Find("Volume")!,
                }
        };

        var prices = new GroupedColumns("Prices")
        {
            Columns = new List<Column>
                {
                    Find("Last")!,
                    Find("Bid")!,
                    Find("Ask")!,
                    Find("Open")!,
                    Find("High")!,
                    Find("Low")!,
                    Find("Close")!,
                    Find("PrevClose")!,
                }
        };

        var volumes = new GroupedColumns("Volumes")
        {
            Columns = new List<Column>
                {
                    Find("LastSize")!,
                    Find("BidSize")!,
                    Find("AskSize")!,
                    Find("VWAP")!,
                }
        };

        var changes = new GroupedColumns("Changes")
        {
            Columns = new List<Column>
                {
                    Find("DayChanged")!,
                    Find("DayPercentageChanged")!,
                }
        };

        var optionGreeks = new GroupedColumns("Option Greeks")
        {
            Columns = new List<Column>
                {
                    Find("Delta")!,
                    Find("Gamma")!,
                    Find("Theta")!,
                    Find("Vega")!,
                    Find("Rho")!,
                    Find("ImpliedVolatility")!,
                }
        };

        var fundamentals = new GroupedColumns("Fundamentals")
        {
            Columns = new List<Column>
                {
                    Find("Sector")!,
                    Find("Industry")!,
                    Find("CountryDomicile")!,
                    Find("PriceEarnings")!,
                    Find("EarningsPerShare")!,
                    Find("FreeFloatMarketCap")!,
                    Find("Float")!,
                    Find("FloatPercentage")!,
                    Find("OutstandingShares")!,
                    Find("MarketCap")!,
                    Find("RangePercentage")!,
                    Find("ShortInterest")!,
                    Find("ShortInterestRatio")!,
                    Find("PercentOwnedByInstitution")!,
                    Find("PercentOwnedByInsider")!,
                    Find("DividendRate")!,
                    Find("DividendYield")!,
                    Find("AverageDailyVolume10")!,
                    Find("AverageDailyVolume20")!,
                    Find("AverageDailyVolume30")!,
                    Find("AverageDailyVolume50")!,
                    Find("Alpha")!,
                    Find("R2")!,
                    Find("Revenue")!,
                    Find("Revenue3Years")!,
                    Find("Revenue5Years")!,
                    Find("RevenuePerShare")!,
                    Find("QuickRatio")!,
                    Find("ReturnOnEquity")!,
                    Find("ReturnOnCapital")!,
                    Find("ReturnOnAssets")!,
                    Find("PeRatio")!,
                    Find("PriceToSales")!,
                    Find("PriceToBook")!,
                    Find("PriceToTangibleBook")!,
                    Find("PriceToCashFlow")!,
                    Find("PriceToFreeCash")!,
                    Find("GrossMargin")!,
                    Find("EbitMargin")!,
                    Find("EbitdaMargin")!,
                    Find("ForwardDividendYield")!,
                    Find("TrailingDividendYield")!,
                    Find("Week52High")!,
                    Find("Week52Low")!,
                }
        };

        // Groups are yielded in this fixed order, and GenerateColumnDefinition numbers columns in
        // the same order.
        yield return general;
        yield return prices;
        yield return volumes;
        yield return changes;
        yield return optionGreeks;
        yield return fundamentals;

        // Collects every reflected column not placed in a named group, keeping name order; it is
        // yielded only when non-empty, so a newly shared property appears here until a group lists
        // it.
        var todo = new GroupedColumns("ToDo")
        {
            Columns = columns.Except(general.Columns.Concat(prices.Columns).Concat(volumes.Columns).Concat(changes.Columns).Concat(optionGreeks.Columns).Concat(fundamentals.Columns)).ToList(),
        };

        if (todo.Columns.Any())
        {
            yield return todo;
        }
    }
}
