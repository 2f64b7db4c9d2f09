/*
 * Checks how XmlSerializer maps the order, position and account list types: elements missing from
 * the XML take their declared defaults on read, fields holding their defaults are left out on
 * write, and account entries sort by account number inside a DataTable view.
 */
using System.IO;
using System.Xml.Serialization;
using RalvoLio.Models.OldFixXml;
using RalvoLio.Models.OldFixXml.Enums;

namespace DalmeTix.Tests.Models;

public class OldFixXmlTests
{
    [Fact]
    public void OrderListParsesAndMissingFieldsTakeTheirDefaults()
    {
        // Only some order fields are given, so the rest, such as ActionType and StrikePrice, show
        // what the type falls back to.
        const string xml = """
            <ManagerOrderEntityList>
              <managerOrderEntity>
                <ManagerOrderEntity>
                  <DBOrderID>11</DBOrderID><Account>ACC1</Account><Symbol>IBM</Symbol>
                  <Side>SellShort</Side><Price>12.5</Price><Qty>300</Qty><Open>0</Open><LvsQty>100</LvsQty>
                  <CXL>0</CXL><AccountType>Margin</AccountType><UserOrderID>U-1</UserOrderID>
                </ManagerOrderEntity>
              </managerOrderEntity>
              <FormWindowRequester>Portfolio</FormWindowRequester>
            </ManagerOrderEntityList>
            """;

        var list = (ManagerOrderEntityList)new XmlSerializer(typeof(ManagerOrderEntityList)).Deserialize(new StringReader(xml));

        var order = Assert.Single(list.managerOrderEntity);
        Assert.Equal((11L, "IBM", ActionTypeEnum.SellShort, 12.5m, 300, 100), (order.DBOrderID, order.Symbol, order.Side, order.Price, order.Qty, order.LvsQty));
        Assert.Equal(AccountTypeEnum.Margin, order.AccountType);
        // ActionType is absent from the XML yet reads as Select.
        Assert.Equal(RequestActionType.Select, order.ActionType);
        Assert.Null(order.StrikePrice);
        Assert.Equal("Portfolio", list.FormWindowRequester);
        Assert.Equal("-" + "-IBM", order.ToString());
    }

    [Fact]
    public void PositionWritesOnlyFieldsThatDifferFromTheirDefaults()
    {
        var list = new ManagerPositionEntityList
        {
            managerPositionEntity = new[] { new ManagerPositionEntity { DBPositionID = 5, Account = "ACC1", Symbol = "IBM", AccountType = AccountTypeEnum.Cash, Shares = 0, TradedSymbol = "" } },
        };
        var writer = new StringWriter();

        new XmlSerializer(typeof(ManagerPositionEntityList)).Serialize(writer, list);
        var xml = writer.ToString();

        Assert.Contains("<Symbol>IBM</Symbol>", xml);
        Assert.Contains("<TradedSymbol />", xml);
        Assert.DoesNotContain("<Shares>", xml);
        Assert.DoesNotContain("<Branch>", xml);
        // DayOver is never set here yet is written as Day, so its starting value is not one the
        // serializer treats as default.
        Assert.Contains("<DayOver>Day</DayOver>", xml);
        Assert.Equal("ACC1 IBM", list.managerPositionEntity[0].ToString());
    }

    [Fact]
    public void AccountListParsesAndSortsByAccountNumber()
    {
        const string xml = """
            <AccountList><accountInformation>
              <AccountInformation><Account>TR-0200</Account></AccountInformation>
              <AccountInformation><Account>TR-0100</Account></AccountInformation>
            </accountInformation></AccountList>
            """;

        var list = (AccountList)new XmlSerializer(typeof(AccountList)).Deserialize(new StringReader(xml));
        var table = new System.Data.DataTable();
        table.Columns.Add("Accounts", typeof(AccountInformation));
        foreach (var account in list.accountInformation)
            table.Rows.Add(account);
        // Sorting a column that holds AccountInformation objects makes the view compare the
        // objects themselves, which needs them to be comparable; TR-0100 ends up first even though
        // it was added second.
        table.DefaultView.Sort = "Accounts ASC";

        Assert.Equal(new[] { "TR-0100", "TR-0200" }, table.DefaultView.Cast<System.Data.DataRowView>().Select(r => r[0].ToString()));
    }
}
