using System;

namespace caltaVan.UI.NewsFeed.Utils;

public static class NewsFeedLinkResolver
{
    /// <summary>
    /// Public entry point.  If <paramref name="unwrapTrackingLinks"/> is set, we try to decode
    /// any known redirect wrappers (e.g. PR Newswire /c/link/?u=...).  The raw URI is returned
    /// unchanged when no inexpensive rewrite is available.
    /// </summary>
    public static Uri Resolve(Uri href, bool unwrapTrackingLinks)
    {
        if (!unwrapTrackingLinks)
            return href;

        if (TryUnwrapPrNewswire(href, out Uri direct))
            return direct;

        return href;
    }

    /// <summary>PR Newswire tracking path:  /c/link/?u=&lt;encoded_url&gt;</summary>
    static bool TryUnwrapPrNewswire(Uri uri, out Uri direct)
    {
        direct = uri;

        // Host and AbsolutePath throw on relative URIs, so this check must come first.
        if (!uri.IsAbsoluteUri)
            return false;

        // Host must end .prnewswire.com
        if (!uri.Host.EndsWith("prnewswire.com", StringComparison.OrdinalIgnoreCase))
            return false;

        // Need the magic query-param  u=...
        if (uri.AbsolutePath.IndexOf("/c/link", StringComparison.OrdinalIgnoreCase) < 0)
            return false;

        string query = uri.Query;           // "?v=1&u=http%3A%2F%2Fexample.com"
        if (string.IsNullOrEmpty(query))
            return false;

        // Only the first "u" parameter is considered; if it fails to decode or is not http/https,
        // the original URI is kept rather than trying later ones.
        foreach (string kvp in query.TrimStart('?')
                                    .Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = kvp.IndexOf('=');
            if (eq <= 0) continue;

            string key = kvp.Substring(0, eq);
            if (!key.Equals("u", StringComparison.OrdinalIgnoreCase))
                continue;

            // value is URL-encoded (UTF-8) - need to handle +, %2f, etc.
            string encoded = kvp.Substring(eq + 1).Replace('+', ' ');
            string decoded;
            try { decoded = Uri.UnescapeDataString(encoded); }
            catch { return false; }

            // Only http and https targets are accepted, so a decoded value with any other scheme
            // is not returned as the link.
            if (Uri.TryCreate(decoded, UriKind.Absolute, out Uri parsed) &&
                (parsed.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
                 parsed.Scheme.Equals(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)))
            {
                direct = parsed;
                return true;
            }

            return false;
        }

        return false;
    }
}
