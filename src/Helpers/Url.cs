using System;
using System.Text.RegularExpressions;

namespace CefSharp.Wpf.Example.Helpers
{
	public static class Url
	{
		private static object uriResult;

		public static string Unify(string url)
		{
			url = Url.AddHttpIfNotExist(url);
			var uriResult = new Uri(url);
			return (uriResult.Host).Replace("www.", "");
		}
		public static string AddHttpIfNotExist(string url)
		{
			// This prefix check is case-sensitive.
			if (!url.StartsWith("http://") && !url.StartsWith("https://"))
				url = "http://" + url;
			return url;
		}
		public static string RemoveProtocol(string url)
		{
			return url.Replace("https://", string.Empty).Replace("http://", string.Empty); ;
		}
		public static bool IsValid(string url, bool? isProtocolNeeded = null)
		{
			string urlProtocolPattern;
			if (isProtocolNeeded == null)
			{
				// Null makes the protocol optional, true requires it, and false allows none.
				urlProtocolPattern = "(?:http(s)?:\\/\\/)?";
			}
			else if (isProtocolNeeded == true)
			{
				urlProtocolPattern = "(?:http(s)?:\\/\\/)+";
			}
			else
			{
				urlProtocolPattern = string.Empty;
			}

			var rg = new System.Text.RegularExpressions.Regex(@"^" + urlProtocolPattern + "[\\w.-]+(?:\\.[\\w\\.-]+)+[\\w\\-\\._~:/?#[\\]@!\\$&\'\\(\\)\\*\\+,;=.]+$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			return rg.IsMatch(url);
		}

		public static string FileSystemValidFileName(string url)
		{
			return RemoveProtocol(url).Replace("/", string.Empty).Replace("%20", string.Empty).Replace("?", string.Empty).Replace(":", string.Empty);
		}

		public static string DetermineUrlProtocol(bool isSecure, string urlUnified = null)
		{
			var urlResult = string.Empty;
			if (isSecure)
			{
				urlResult = "https://";
			}
			else
			{
				urlResult = "http://";
			}

			if (urlUnified != null)
			{
				urlResult = urlResult + urlUnified;
			}
			return urlResult;
		}
	}
}
