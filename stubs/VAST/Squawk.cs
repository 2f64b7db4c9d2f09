// Stand-in for RalvoLio.VastStreaming (the squawk audio stream's signaling playback client, built on
// the VAST streaming-media library): the client the squawk control starts and stops, its states and
// the stream it announces. A plain stand-in: it reaches no signaling server, so a start reports what
// the client reports when no server answers (the Error state and its Error event, which the squawk
// control handles by stopping); it announces no stream and plays no audio.
namespace RalvoLio.VastStreaming.Squawk.Benzinga
{
    /// <summary>
    /// A squawk stream as the signaling server announces it.
    /// </summary>
    public class Stream
    {
        public string StreamDescription { get; set; }
        public string StreamMetadata { get; set; }
    }
}

namespace RalvoLio.VastStreaming.Squawk
{
    using System;
    using RalvoLio.VastStreaming.Squawk.Benzinga;
    using VAST.Controls;
    using VAST.Media;

    public class VastSignalingPlaybackClient : IDisposable
    {
        public enum State
        {
            Disconnected,
            Starting,
            Connected,
            Stopping,
            Stopped,
            Error
        }

        private readonly MediaPlayerControl _player;
        private bool _disposed;

        public VastSignalingPlaybackClient(MediaPlayerControl player, string streamName, string streamToken)
        {
            _player = player;
            StreamName = streamName;
            StreamToken = streamToken;
        }

        public string StreamName { get; }
        public string StreamToken { get; }

        public State CurrentState { get; private set; } = State.Disconnected;

        /// <summary>
        /// The output device id; handed on to the player's playback settings.
        /// </summary>
        public string AudioRenderingDevice
        {
            get => _player.PlaybackParameters?.AudioOutputDeviceId;
            set
            {
                if (_player.PlaybackParameters != null)
                    _player.PlaybackParameters.AudioOutputDeviceId = value;
            }
        }

        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<Stream> StreamSet;
        public event EventHandler<State> StateChanged;

        public void Start()
        {
            if (_disposed)
            {
                Error?.Invoke(this, new ErrorEventArgs("The client is disposed"));
                return;
            }
            SetState(State.Starting);
            SetState(State.Error);
            Error?.Invoke(this, new ErrorEventArgs("No signaling server answers"));
        }

        public void Stop()
        {
            if (CurrentState is State.Disconnected or State.Stopped)
                return;
            SetState(State.Stopping);
            SetState(State.Stopped);
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            SetState(State.Disconnected);
        }

        private void SetState(State state)
        {
            CurrentState = state;
            StateChanged?.Invoke(this, state);
        }
    }
}
