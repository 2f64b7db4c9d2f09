/*
 * Builds the list of name and value pairs shown as an order recap. A builder from CreateBuilder
 * takes the symbol, quantity and side, and collects extra fields through chained AddField calls.
 * Build returns a recap whose first three fields are always Action, Symbol and Quantity, followed
 * by the extra fields in the order they were added.
 */
using BaseUtils;
using System.Collections.Generic;
using System.Globalization;
using RalvoLio.FixAPI.Enums;
namespace caltaVan.UI.Ticket.OrderConfirmation;

public class OrderRecap
{
    public OrderRecap(IEnumerable<OrderRecapField> fields)
    {
        Fields = fields;
    }

    public IEnumerable<OrderRecapField> Fields { get; }
}

public class OrderRecapBuilder
{
    private readonly string _symbol;
    private readonly long _quantity;
    private readonly FixSide _side;
    private readonly List<OrderRecapField> _additionalFields;
    private string _selectedTimeInForce;
    private string _timeInForceLabel;

    private OrderRecapBuilder(string symbol, long quantity, FixSide side)
    {
        _symbol = symbol;
        _quantity = quantity;
        _side = side;

        _additionalFields = new List<OrderRecapField>();
    }

    public OrderRecapBuilder AddField(OrderRecapField field)
    {
        _additionalFields.Add(field);
        return this;
    }

    public OrderRecap Build()
    {
        var fields = new List<OrderRecapField>
        {
            new("Action", GetActionFromFixSide(_side)),
            new("Symbol", _symbol),
            new("Quantity", _quantity.ToString(CultureInfo.CurrentCulture)),
        };

        fields.AddRange(_additionalFields);

        return new OrderRecap(fields);
    }

    /// <summary>
    /// BuyMinus reads as Cover and SellShort as Short; every other side uses its description text.
    /// </summary>
    private string GetActionFromFixSide(FixSide side)
    {
        return side switch
        {
            FixSide.BuyMinus => "Cover",
            FixSide.SellShort => "Short",
            _ => side.GetDescription(),
        };
    }

    public static OrderRecapBuilder CreateBuilder(string symbol, long quantity, FixSide side)
    {
        return new OrderRecapBuilder(symbol, quantity, side);
    }
}

public class OrderRecapField
{
    public OrderRecapField(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }
    public string Value { get; }
}
