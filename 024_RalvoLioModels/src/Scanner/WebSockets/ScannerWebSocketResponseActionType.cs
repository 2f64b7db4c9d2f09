namespace RalvoLio.Models.Scanner.WebSockets
{
    /// <summary>
    /// What a scanner socket message answers ("act" in the compact form); it travels as its
    /// number and no caller names a value.
    /// </summary>
    public enum ScannerWebSocketResponseActionType
    {
    }
}
