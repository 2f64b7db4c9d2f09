// Stand-in for VAST.Media, VAST.Player and VAST.Controls of the VAST streaming-media library:
// global set-up, playback settings, the player control and its error arguments.
// A plain stand-in: the player control keeps what is set on it and plays no media.
namespace VAST.Media
{
    public class PacketBufferAllocatorParameters
    {
        public bool UsePlatformSpecificAllocation { get; set; }
    }

    public static class MediaGlobal
    {
        public static bool IsInitialized { get; private set; }
        public static float Ratio { get; private set; }
        public static PacketBufferAllocatorParameters AllocatorParameters { get; private set; }

        public static void Initialize(float ratio, PacketBufferAllocatorParameters allocatorParameters)
        {
            Ratio = ratio;
            AllocatorParameters = allocatorParameters;
            IsInitialized = true;
        }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string errorDescription)
        {
            ErrorDescription = errorDescription;
        }

        public string ErrorDescription { get; }
    }

    public enum MediaFlowDirection
    {
        Capture,
        Render
    }

    public enum RenderingStrategy
    {
        Default
    }

    public enum VideoRendererType
    {
        Default,
        EVRCustomPresenter
    }

    public enum StretchType
    {
        None,
        Fill,
        Uniform,
        UniformToFill
    }

    public class PlaybackParameters
    {
        public bool AllowDigitalPTZ { get; set; }
        public bool AllowHardwareAcceleration { get; set; }
        public bool? AllowIncompleteMediaType { get; set; }
        public string AudioOutputDeviceId { get; set; }
        public bool CleanupOnStop { get; set; }
        public RenderingStrategy RenderingStrategy { get; set; }
        public bool StopAfterFirstFrame { get; set; }
        public bool StopAfterLastFrame { get; set; }
        public VideoRendererType VideoRendererType { get; set; }
        public double? VideoRenderingFramerate { get; set; }
    }
}

namespace VAST.Player
{
    public static class MediaPlayer
    {
        /// <summary>
        /// Track index meaning "let the player choose".
        /// </summary>
        public const int TRACK_AUTO = -1;
    }
}

#pragma warning disable WFO1000 // designer serialisation is not configured for these plain properties
namespace VAST.Controls
{
    using VAST.Media;

    public class MediaPlayerControl : System.Windows.Forms.Control
    {
        public int AudioStreamIndex { get; set; }
        public int VideoStreamIndex { get; set; }
        public bool AutoPlay { get; set; }
        public float Balance { get; set; }
        public object EchoCanceller { get; set; }
        public bool IsFullScreen { get; set; }
        public bool IsLooping { get; set; }
        public bool IsMuted { get; set; }
        public PlaybackParameters PlaybackParameters { get; set; }
        public double PlaybackRate { get; set; }
        public TimeSpan Position { get; set; }
        public bool ShowPlaybackControls { get; set; }
        public string SourceMedia { get; set; }
        public StretchType Stretch { get; set; }
        public float Volume { get; set; }
    }
}
