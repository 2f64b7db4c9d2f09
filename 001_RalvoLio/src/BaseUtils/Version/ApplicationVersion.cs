using System.Reflection;

namespace BaseUtils.Version
{
    /// <summary>
    /// The kind of installation the program runs as; it picks display defaults and order id
    /// prefixes.
    /// </summary>
    public enum RuntimeType
    {
        WindowsTZ = 0,
        WindowsUI,
        Development,
        Staging,
        Docker,
        Consumer,
        WebPro,
        Proxy,
        Mobile,
        MobileWeb,
        MobileHandset,
        IOSMobile,
        AndroidMobile,
        iPhoneSimulatorMobile,
    }

    /// <summary>
    /// The running program's version, build number and runtime type.
    /// </summary>
    public class AppVersionData
    {
        public AppVersionData(System.Version version, RuntimeType runtimeType)
        {
            ApplicationVersion = version;
            Build = version.Build;
            RuntimeType = runtimeType;
        }

        public System.Version ApplicationVersion { get; }
        public int Build { get; }
        public RuntimeType RuntimeType { get; }
    }

    /// <summary>
    /// The version comes from the program's assembly; the runtime type from the "RuntimeType"
    /// setting (WindowsTZ when not set).
    /// </summary>
    public static class ApplicationVersion
    {
        public static System.Version NetVersion { get; } =
            (Assembly.GetEntryAssembly() ?? typeof(ApplicationVersion).Assembly).GetName().Version ?? new System.Version(0, 0, 0, 0);

        public static string VersionForDisplay
        {
            get { return NetVersion.ToString(); }
        }

        public static int Build
        {
            get { return NetVersion.Build; }
        }

        public static RuntimeType RuntimeType { get; } =
            System.Enum.TryParse(ConfigUtils.GetConfigString("RuntimeType"), out RuntimeType runtimeType) ? runtimeType : RuntimeType.WindowsTZ;

        public static AppVersionData AppVersion { get; } = new AppVersionData(NetVersion, RuntimeType);
    }
}
