/*
 * Adds an extension that decides from a JWT decoder's Entity value whether the caller is a
 * MELRARIO user. When no decoder is supplied, it logs a warning and returns false.
 */
using System;
using BaseUtils;
using RalvoLio.DataClient.Portfolio;

namespace RalvoLio.DataClient.Extensions
{
    using Logging = BaseUtils.Logging;

    public static class IJwtDecoderExtensions
    {
        public static bool IsMelrarioUser(this IJwtDecoder jwtDecoder)
        {

            // A null decoder can reach this point because extension methods may be called on a
            // null reference.
            if (jwtDecoder == null)
            {
                Logging.LogWarn("Warning",nameof(ServiceProviderExtensions),"JWT decoder not available, defaulting MELRARIO user flag to false");

                return false;
            }

            var entity = jwtDecoder.Entity;
            if (string.IsNullOrEmpty(entity))
                return false;

            // Only "melrario" and "uat_melrario" match, ignoring case; other entities and empty
            // values return false.
            return entity.Equals("melrario",StringComparison.OrdinalIgnoreCase)
                || entity.Equals("uat_melrario", StringComparison.OrdinalIgnoreCase);
        }
    }
}
