namespace RalvoLio.Models.Locates.Enums
{
    /// <summary>
    /// What a short-locate request asks for. The locator names the actions by what the user does
    /// (Locate, Accept, Cancel, OpenPositionClose for giving back locates of a closed position); the
    /// account service by its calls (QUOTE, ACCEPT, CANCEL, SELL). Both names of an action share its
    /// value. The default, REQUEST_SHORT_LOCATE, asks for the account's locate list. Ask is a locate
    /// offered for sale by the user.
    /// </summary>
    public enum ShortLocateActionTypeEnum
    {
        REQUEST_SHORT_LOCATE = 0,
        QUOTE = 1,
        ACCEPT = 2,
        CANCEL = 3,
        SELL = 4,
        Ask = 5,
        Locate = QUOTE,
        Accept = ACCEPT,
        Cancel = CANCEL,
        OpenPositionClose = SELL,
    }
}
