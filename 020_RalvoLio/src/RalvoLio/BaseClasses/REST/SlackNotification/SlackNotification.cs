/*
 * Sends a notification as a form-encoded POST to a service at BaseUrl and logs whether the reply
 * was 200 OK, with all the arguments in the log entry.
 */
using RestSharp;
using System;
using System.Net;
using BaseUtils;

namespace RalvoLio.BaseClasses.REST.SlackNotification
{
    public static class SlackNotification
    {
        /// <summary>
        /// Settable and read on every call, so a change affects the next notification.
        /// </summary>
        public static string BaseUrl { get; set; } = "http://192.168.210.183:8082";
        public static string EndPoint { get; } = "/do/notification/sendNotification";

        /// <summary>
        /// Being async void, it returns to the caller at the first await and gives back no task to
        /// wait on; the outcome appears only in the log.
        /// </summary>
        public static async void Notify (ApplicationId applicationId, NotificationLevel level, string instance, string category, string message)
        {
            var client = new RestClient (BaseUrl);
            var request = new RestRequest (EndPoint, Method.Post);

            request.AddHeader ("content-Type", "application/x-www-form-urlencoded");
            // Enum values go out as their integer codes, and category travels under the
            // notificationId name.
            request.AddParameter ("applicationId", (int) applicationId);
            request.AddParameter ("instance", instance);
            request.AddParameter ("notificationId", category);
            request.AddParameter ("levelId", (int) level);
            request.AddParameter ("notificationTimeMillis", DateTime.UtcNow.ToEpochMillisFromDate ());
            request.AddParameter ("message", message);

            var result = await client.ExecuteAsync (request);

            if (result == null || result.StatusCode != HttpStatusCode.OK)
            {
                BaseUtils.Logging.Log ("SlackNotification", $"Failed: [{(int) result.StatusCode}]{result.StatusCode}", $"applicationId:{applicationId}  level:{level}  instance:{instance}  category:{category}  message:{message}");
            }
            else
            {
                BaseUtils.Logging.Log ("SlackNotification", $"Success: [{(int) result.StatusCode}]{result.StatusCode}", $"applicationId:{applicationId}  level:{level}  instance:{instance}  category:{category}  message:{message}");
            }
        }
    }
}
