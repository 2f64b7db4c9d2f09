/*
 * Reads a log file, Base64-encodes its bytes and posts that text as JSON to the platform support
 * upload route, authorised with the provider's JWT, reporting success as a bool.
 */
using BaseUtils;
using BaseUtils.RestHelpers;

using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

using RalvoLio.Models;

namespace RalvoLio.DataClient.Subscriptions
{
	public class LogsSender
	{
		public ISecurityTokenProvider SecurityTokenProvider { get; }

		public LogsSender(ISecurityTokenProvider SecurityTokenProvider)
		{
			this.SecurityTokenProvider = SecurityTokenProvider;
		}

		public async Task<bool> UploadLogs(string logFileContent)
		{
			var restOptions = new RestOptions(ApiUrls.PlatformSupportUrl, new RestOptionsParameters(TimeSpan.FromSeconds(60)));
			var uploadRoute = "/api/log/upload";
			var restResult = await RestHelper.PostAsyncJson(restOptions, $"{uploadRoute}/", logFileContent, SecurityTokenProvider.Jwt);
			return restResult.IsSuccessful;
		}

		public async Task<bool> SendLogs(string fileName)
		{
			if (File.Exists(fileName) == true)
			{
				// FileShare.ReadWrite lets the file be opened while another process still holds it
				// open for writing.
				using (var fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					var fileContent = new byte[fs.Length];
					fs.Read(fileContent, 0, fileContent.Length);
					return await UploadLogs(Convert.ToBase64String(fileContent));
				}
			}
			// A missing file returns false without making any request.
			return false;
		}
	}
}
