/*
 * Reports a disconnect event to a server by building a query string from the session details and
 * issuing an HTTP GET through WebClient. Any failure in building the request or reading the
 * response is logged and swallowed here instead of propagating to the caller.
 */
#region

using System;
using System.IO;
using System.Net;

#endregion

namespace DraleNex.UI.Connection
{
    internal class LogDisconnectEventOnTheServer
    {
        #region Public Methods

        public void SendLog(string dev, string sessionID, string code, string missingNOPNO, string details,
            string accountID, string product, string version, string lastCommand)
        {
            try
            {
                var body =
                    OpenURL(
                        $"http://developer=" + dev + "&sessionid=" + sessionID + "&code=" + code + "&details=CMD:" +
                        lastCommand +
                        "&accountid=" +
                        accountID + "&product=" + product + "&version=" + version);
            }
            catch (Exception ex)
            {
                BaseUtils.ExceptionLogging.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the whole response as text. On any failure it logs and returns an empty string, so
        /// callers cannot tell an empty reply from an error.
        /// </summary>
        private string OpenURL(string URL)
        {
            try
            {
                // Open a connection
                var client = new WebClient();

                // Get the URL
                var stream = client.OpenRead(URL);

                // There are several ways to do this -- this way puts it into a StreamReader.
                var reader = new StreamReader(stream);

                // Read the whole thing
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                BaseUtils.ExceptionLogging.LogException(ex);
                return "";
            }
        }

        #endregion
    }
}
