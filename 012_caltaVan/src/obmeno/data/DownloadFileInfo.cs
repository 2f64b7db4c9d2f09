namespace obmeno.data
{
    /// <summary>A file offered for download (a client statement or document); handed from the trading engine to the caller as it is.</summary>
    [System.Serializable]
    public class DownloadFileInfo
    {
    }
}
