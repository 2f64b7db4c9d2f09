/*
 * Limits drawing to a target frame rate by comparing Stopwatch timestamps. ShouldDraw allows a
 * frame only once a frame's worth of ticks has passed since the last allowed frame, and ForceNext
 * resets that mark so the next call draws.
 */
using System;
using System.Diagnostics;

namespace CybeVio.Services
{
    public class FpsLimiter
    {
        private double? _fps;
        private double _ticksPerFrame;
        private long _lastTicks;

        public void SetFps(double? fps = null)
        {
            _fps = fps;

            // With a 10 MHz Stopwatch, 60 fps gives about 166,667 ticks per frame; a null or
            // non-positive rate leaves _ticksPerFrame as it was.
            if (null != fps && 0 < fps.Value)
                _ticksPerFrame = Stopwatch.Frequency / fps.Value;
        }

        public bool ShouldDraw()
        {
            if (null == _fps || 0 == _fps)
                return true;

            long currentTicks = Stopwatch.GetTimestamp();
            if (currentTicks - _lastTicks < _ticksPerFrame)
                return false;

            // The mark moves only when a frame is allowed, so refused calls don't push the next
            // frame back.
            _lastTicks = currentTicks;

            return true;
        }

        public TimeSpan GetFrameInterval()
        {
            return null != _fps && 0 < _fps
                ? TimeSpan.FromSeconds(1d / _fps.Value)
                : TimeSpan.MaxValue;
        }

        public void ForceNext()
        {
            _lastTicks = 0L;
        }
    }
}
