/*
 * Accepts a bare host name: non-empty and at most 255 characters, parsed by Uri as exactly that
 * host with no path or port, and with every dot-separated label at most 63 characters.
 */
using System;

namespace CefSharp.Wpf.Example.Helpers
{
	public static class Validators
	{
		public static bool IsValidDomainName(string domain)
		{
			if (String.IsNullOrEmpty(domain) || domain.Length > 255)
			{
				return false;
			}

			Uri uri;
			if (!Uri.TryCreate("http://" + domain, UriKind.Absolute, out uri))
			{
				return false;
			}

			if (!String.Equals(uri.Host, domain, StringComparison.OrdinalIgnoreCase) || !uri.IsWellFormedOriginalString())
			{
				return false;
			}

			foreach (string label in uri.Host.Split('.'))
			{
				if (label.Length > 63)
				{
					return false;
				}
			}

			return true;
		}
	}
}
