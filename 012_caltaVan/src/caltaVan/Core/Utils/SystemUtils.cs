using System;
using System.Linq;
using System.Management;

namespace caltaVan.Core.Utils;

/// <summary>
/// The machine's processor as Windows reports it (WMI Win32_Processor), read once and kept. Where
/// WMI is not available the processor name is empty and the counts come from the runtime.
/// </summary>
public static class SystemUtils
{
    private static readonly Lazy<(string Name, int EnabledCores, int LogicalProcessors)> Processor = new(ReadProcessor);

    public static string CPUName => Processor.Value.Name;

    /// <summary>Enabled cores over all processor packages.</summary>
    public static int NumberOfEnabledCore => Processor.Value.EnabledCores;

    /// <summary>Logical processors (hardware threads) over all processor packages.</summary>
    public static int NumberOfLogicalProcessors => Processor.Value.LogicalProcessors;

    private static (string, int, int) ReadProcessor()
    {
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT Name, NumberOfEnabledCore, NumberOfLogicalProcessors FROM Win32_Processor");
            var processors = searcher.Get().Cast<ManagementBaseObject>().ToList();
            if (processors.Count > 0)
            {
                var name = string.Join(" / ", processors.Select(p => (p["Name"] as string)?.Trim()).Where(n => !string.IsNullOrEmpty(n)).Distinct());
                var cores = processors.Sum(p => Convert.ToInt32(p["NumberOfEnabledCore"] ?? 0));
                var logical = processors.Sum(p => Convert.ToInt32(p["NumberOfLogicalProcessors"] ?? 0));
                return (name, cores > 0 ? cores : Environment.ProcessorCount, logical > 0 ? logical : Environment.ProcessorCount);
            }
        }
        catch (Exception exception) when (exception is ManagementException or PlatformNotSupportedException or TypeInitializationException or UnauthorizedAccessException or System.Runtime.InteropServices.COMException)
        {
        }

        return (string.Empty, Environment.ProcessorCount, Environment.ProcessorCount);
    }
}
