/*
 * Sets a hyperlink's tooltip to its absolute URI, but only when the scheme is http or https; a
 * null hyperlink or null NavigateUri leaves everything unchanged.
 */
using System.Windows.Documents;

namespace Zaldaren.Wpf.Controls
{
    internal static class HyperlinkWebToolTip
    {
        internal static void ApplyIfHttpOrHttps(Hyperlink hyperlink)
        {
            var navigateUri = hyperlink?.NavigateUri;
            if (navigateUri == null)
                return;
            if (navigateUri.Scheme == System.Uri.UriSchemeHttp ||
                navigateUri.Scheme == System.Uri.UriSchemeHttps)
            {
                hyperlink.ToolTip = navigateUri.AbsoluteUri;
            }
        }
    }
}
