using System;
using System.Globalization;
using caltaVan.UI.Main;

namespace caltaVan.DataManager
{
    /// <summary>
    /// Process-wide state shared by the windows: the main form, the signed-in user and account,
    /// the user's language, and the closing flags of the application. The one instance is a
    /// service (registered by ConfigureTraderCommon) for what depends on the session.
    /// </summary>
    public partial class DataManager
    {
        /// <summary>Culture used when no language is configured or a configured one is unknown.</summary>
        public const string DefaultLanguage = "en-029";

        private static string _currentLangCultName = DefaultLanguage;

        /// <summary>
        /// Handlers that reload the texts of open windows; called whenever
        /// <see cref="CurrentLang_CultName"/> changes.
        /// </summary>
        public static Action Delegate_LoadLangResouce;

        /// <summary>The application's main window.</summary>
        public static BaseMain MainForm { get; set; }

        /// <summary>
        /// When false, closing the main form skips the question whether to close the application
        /// (the program is being closed from outside).
        /// </summary>
        public static bool ShowApplicationClosingConfirmation { get; set; } = true;

        /// <summary>True once the application has begun closing.</summary>
        public static bool IsClosing { get; set; }

        public static bool IsConnected { get; set; }

        /// <summary>True when the signed-in user works in the back office (risk desk) rather than trading.</summary>
        public bool IsBackOffice { get; set; }

        public static string UserName { get; set; } = string.Empty;

        public static string Password { get; set; } = string.Empty;

        /// <summary>The account the windows trade and show.</summary>
        public static string Account { get; set; } = string.Empty;

        /// <summary>Trading status letter of the account, as the back end reports it.</summary>
        public static string accStatus { get; set; } = string.Empty;

        /// <summary>Text put before the account in window titles.</summary>
        public static string TitleAccountPreCursor { get; set; }

        /// <summary>Page of the agreement the user still has to accept, and its access token.</summary>
        public static string AgreementWebPage { get; set; } = string.Empty;

        public static string AgreementWebPageToken { get; set; } = string.Empty;

        /// <summary>
        /// When true an order is sent only after the user confirms it; the user's choice, kept in
        /// the global configuration.
        /// </summary>
        public static bool IsConfirmOrderPlacement
        {
            get => ApplicationUtils.GlobalConfiguration?.ConfirmOrderPlacement ?? true;
            set => (ApplicationUtils.GlobalConfiguration ??= new GlobalConfiguration()).ConfirmOrderPlacement = value;
        }

        /// <summary>
        /// When true hot keys act when the key is released rather than pressed; the user's choice,
        /// kept in the global configuration.
        /// </summary>
        public static bool HotKeyOnKeyUp
        {
            get => ApplicationUtils.GlobalConfiguration?.HotKeyOnKeyUp ?? false;
            set => (ApplicationUtils.GlobalConfiguration ??= new GlobalConfiguration()).HotKeyOnKeyUp = value;
        }

        /// <summary>True when windows float free instead of sitting inside the main window.</summary>
        public static bool IsFloatingWindows => ApplicationUtils.GlobalConfiguration?.IsNonMdi ?? false;

        /// <summary>
        /// Culture name of the user's language. Setting another value makes it the UI culture and
        /// reloads the texts of the open windows through <see cref="Delegate_LoadLangResouce"/>.
        /// </summary>
        public static string CurrentLang_CultName
        {
            get => _currentLangCultName;
            set
            {
                var language = GetLanguage_FromCulture(value);
                if (string.Equals(language, _currentLangCultName, StringComparison.OrdinalIgnoreCase)) return;

                _currentLangCultName = language;
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo(language);
                CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture;
                Delegate_LoadLangResouce?.Invoke();
            }
        }

        /// <summary>
        /// The culture name for a stored language: the culture's own name when it is known,
        /// otherwise <see cref="DefaultLanguage"/>.
        /// </summary>
        public static string GetLanguage_FromCulture(string culture)
        {
            if (string.IsNullOrWhiteSpace(culture)) return DefaultLanguage;

            try
            {
                var info = CultureInfo.GetCultureInfo(culture.Trim());
                return string.IsNullOrEmpty(info.Name) ? DefaultLanguage : info.Name;
            }
            catch (CultureNotFoundException)
            {
                return DefaultLanguage;
            }
        }
    }
}
