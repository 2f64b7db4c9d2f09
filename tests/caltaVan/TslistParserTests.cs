/*
 * Writes a throwaway .tslist file to the temp folder, parses it and compares the entries in order.
 * The file is deleted even when an assertion fails.
 */
using System.IO;
using caltaVan.UI.MarketWatch;

namespace DalmeTix.Tests.caltaVan;

// A legacy .tslist file loaded into Market Watch: header lines become groups, the rest symbols.
public class TslistParserTests
{
    [Fact]
    public void HeadersBecomeGroupsAndSymbolsAreUpperCasedInFileOrder()
    {
        var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tslist");
        // A leading quote, dot or comma marks a group header and is dropped along with the
        // padding. Blank lines are skipped, and symbols are trimmed and upper-cased.
        File.WriteAllLines(path, new[] { " msft ", "'  Majors ", "", "aapl", ".Tech", ",Banks", "jpm" });
        try
        {
            var entries = TslistFileParser.ParseFile(path);

            Assert.Equal(new[]
            {
                new TslistEntry(TslistEntryKind.Symbol, "MSFT"),
                new TslistEntry(TslistEntryKind.Group, "Majors"),
                new TslistEntry(TslistEntryKind.Symbol, "AAPL"),
                new TslistEntry(TslistEntryKind.Group, "Tech"),
                new TslistEntry(TslistEntryKind.Group, "Banks"),
                new TslistEntry(TslistEntryKind.Symbol, "JPM"),
            }, entries);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
