// Stand-in for VAST.Audio, VAST.Capture, VAST.WASAPI and VAST.Image.Mixing of the VAST
// streaming-media library: audio device descriptors and the Windows audio device list.
// A plain stand-in: with no Windows audio system it lists no devices.
namespace VAST.Audio
{
    using VAST.Media;

    public class AudioDeviceEnumeratorParameters
    {
        public MediaFlowDirection Direction { get; set; }
    }
}

namespace VAST.Capture
{
    using System.Collections.Generic;
    using VAST.Media;

    public class AudioCaptureMode
    {
        public int SampleRate { get; set; }
        public int Channels { get; set; }
    }

    public class AudioCaptureDeviceDescriptor
    {
        public string DeviceId { get; set; }
        public string Name { get; set; }
        public List<AudioCaptureMode> CaptureModes { get; set; }
        public int[] ChannelIndices { get; set; }
        public string ChannelIndicesString { get; set; }
        public AudioCaptureMode DefaultCaptureMode { get; set; }
        public MediaFlowDirection Direction { get; set; }
        public string Framework { get; set; }
        public int TotalChannelCount { get; set; }
    }
}

namespace VAST.WASAPI
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using VAST.Audio;
    using VAST.Capture;

    public static class WasapiDeviceEnumerator
    {
        public static Task<List<AudioCaptureDeviceDescriptor>> Enumerate(AudioDeviceEnumeratorParameters parameters)
        {
            return Task.FromResult(new List<AudioCaptureDeviceDescriptor>());
        }
    }
}

namespace VAST.Image.Mixing
{
    // The program imports this namespace and uses none of its types.
    internal static class NamespaceMarker
    {
    }
}
