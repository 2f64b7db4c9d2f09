/*
 * Callback contract that receives a FIX message together with a UTC time and a session file type.
 */
using System;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.FixAPI
{
    public interface IFixOnLoggingMessage
    {
        void OnFixMessage(DateTime utcTime, FixSessionFileType sessionType, IFixMessage message);
    }
}
