using System.Configuration;
using System.Reflection;
using BaseUtils;
using DalmeTix.Tests.caltaVanConnect;

namespace DalmeTix.Tests.DraleNex;

// The program's settings file as the build puts it beside the program (DalmeTix.dll.config),
// read as the program reads it; the settings of the test process are reloaded around it.
[Collection(nameof(ConnectTestSettings))]
public class ProgramSettingsTests
{
    // Makes the process read its settings from the file (null: its own) when they are next read.
    private static void ReadSettingsFrom(string file)
    {
        AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", file);
        typeof(ConfigurationManager).GetField("s_initState", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, 0);
        typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigPaths")!
            .GetField("s_current", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, null);
    }

    [Fact]
    public void The_built_program_reads_its_login_address_from_its_settings_file()
    {
        ReadSettingsFrom(Path.Combine(AppContext.BaseDirectory, "DalmeTix.dll.config"));
        try
        {
            Assert.Equal("http://localhost", ApiUrls.LoginUrl);
        }
        finally
        {
            ReadSettingsFrom(null);
        }
    }
}
