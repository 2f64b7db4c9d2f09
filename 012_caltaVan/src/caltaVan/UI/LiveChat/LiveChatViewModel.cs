/*
 * Builds the chat address by appending the current security token to a fixed portal prefix, and
 * publishes it for the view once a token exists. The attribute registers the WPF view as a
 * singleton window with a default size of 480 by 720.
 */
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core.Component;
using caltaVan.Core.Input;
using caltaVan.SettingsUtilityTools;
using caltaVan.ViewModels;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.SubscriptionTokens.Data;

namespace caltaVan.UI.LiveChat
{
    [ComponentDeclaration
    (
        "LiveChat",
        typeof(LiveChatView),
        FormType = SettingsUtilityTools.FormTypeEnum.LiveChat,
        TypeWindows = TypeWindows.LiveChat,
        ToolbarKey = "LiveChat",
        Title = "Live Chat",
        Singleton = true,
        DisableUpdateSymbolTitle = true,
        ToolbarButtons = Forms.ToolbarButtons.MinimizeMaximize,
        DefaultWidth = 480,
        DefaultHeight = 720,
        RibbonGroup = WpfShellRibbonGroup.Application
    )]
    public class LiveChatViewModel : ObservableObject, IZoomViewerViewModelProvider
    {
        private readonly ISecurityTokenProvider _tokenProvider;

        /// <summary>
        /// Used where the view model is created without arguments; resolves the token provider from
        /// the global service locator.
        /// </summary>
        public LiveChatViewModel() : this(ServicesProvider.Services.Service<ISecurityTokenProvider>()) { }

        public ZoomViewerViewModel ZoomViewerViewModel { get; } = new ZoomViewerViewModel
        {
            HideDefaultControls = true
        };

        private const string Portal = $"https://portal.example/support?jwt=";

        public LiveChatViewModel(ISecurityTokenProvider tokenProvider)
        {
            _tokenProvider = tokenProvider;
        }

        /// <summary>
        /// With no token, the interpolation leaves the address ending in an empty jwt value.
        /// </summary>
        public string ChatUrl => $"{Portal}{Token}";

        /// <summary>
        /// The chat address once the provider holds a security token (at once when it holds one
        /// already): the portal signs nobody in without it.
        /// </summary>
        public IObservable<string> SignedInChatUrl => _tokenProvider.SecurityTokenObservable
            .Where(token => !string.IsNullOrEmpty(token?.JWTToken)).Take(1).Select(_ => ChatUrl);

        /// <summary>
        /// Null while the provider has no token; SignedInChatUrl reads it again through ChatUrl
        /// rather than using the emitted value.
        /// </summary>
        public string Token => _tokenProvider.SecurityToken?.JWTToken;
    }
}
