/*
 * Reads toast settings from ConfigUtils once, in the constructor, and exposes them as read-only
 * properties. Because of this, later configuration changes are not seen by an existing instance.
 * Duration falls back to 5000 ms, position to TopRight and screen to ApplicationWindow when their
 * values are unusable, and ShowInClassic defaults to false.
 */
using System;
using BaseUtils;
using DevExpress.Mvvm.UI;

namespace caltaVan.UI.Notifications
{
    /// <summary>
    /// Parsed UserSettings for toast duration, position, and screen.
    /// </summary>
    public sealed class NotificationPreferencesProvider : INotificationPreferencesProvider
    {
        private const int DefaultDurationMs = 5000;

        public NotificationPreferencesProvider()
        {
            CustomNotificationDuration = ReadPositiveMs("ToastNotifications.DurationMs", DefaultDurationMs);
            CustomNotificationPosition = ReadEnum("ToastNotifications.Position", NotificationPosition.TopRight);
            CustomNotificationScreen = ReadEnum("ToastNotifications.Screen", NotificationScreen.ApplicationWindow);
            ShowInClassic = ConfigUtils.GetConfigBoolean("ToastNotifications.ShowInClassic", false);
        }

        public TimeSpan CustomNotificationDuration { get; }

        public NotificationPosition CustomNotificationPosition { get; }

        public NotificationScreen CustomNotificationScreen { get; }

        public bool ShowInClassic { get; }

        private static TimeSpan ReadPositiveMs(string key, int defaultMs)
        {
            int ms = ConfigUtils.GetConfigInteger(key, defaultMs);
            // A zero or negative configured value is replaced by the default, so -1 gives 5000 ms.
            return TimeSpan.FromMilliseconds(ms > 0 ? ms : defaultMs);
        }

        private static TEnum ReadEnum<TEnum>(string key, TEnum defaultValue) where TEnum : struct, Enum
        {
            string raw = ConfigUtils.GetConfigString(key, null);
            // Parsing ignores case and accepts member names or numbers. IsDefined rejects numbers
            // that parse but match no member, such as "99". A null raw string fails TryParse and
            // yields the default.
            return Enum.TryParse(raw, true, out TEnum v) && Enum.IsDefined(typeof(TEnum), v) ? v : defaultValue;
        }
    }
}
