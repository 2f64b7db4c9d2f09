using System;
using BaseUtils;

namespace RalvoLio.DataClient.Subscriptions
{
	/// <summary>
	/// Timezone and last message time provider
	/// </summary>
    public interface IDateTimeProvider
    {
		/// <summary>
		/// Timezone
		/// </summary>
		TimeZoneInfo Timezone { get; }
		/// <summary>
		/// Last sent message time.
		/// </summary>
        DateTime LastTime { get; set; }
    }
}
