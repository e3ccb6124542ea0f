using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Model;

namespace ElbeLia.Internal
{
    /// <summary>
    /// The program's help and web content: an id (a content id or a help id such as a labs flag's
    /// name) becomes an address under the in-product content redirect that the start page also
    /// uses (product code, then the id; the minor-versioned form puts the major and two-digit minor
    /// version between them, as the start page does), and opens through the program's URL handler.
    /// </summary>
    public sealed class InProductContent : IInProductContent
    {
        private const string RedirectPath = "/ipc/redir/";

        private readonly IProductInformation productInformation;
        private readonly IIdentification identification;

        public InProductContent(IProductInformation productInformation, IIdentification identification)
        {
            this.productInformation = productInformation;
            this.identification = identification;
        }

        public string ProductCode => productInformation.Product.ToString().ToLowerInvariant();

        public string GetUrl(InProductContentId contentId, bool checkForEuVariant = false)
        {
            // The EU variant is the id of the same name ending in "Eu" (ProfileAndAccountEu), for
            // a user whose subscription is in the EU region.
            if (checkForEuVariant
                && string.Equals(identification.SubscriptionRegion, "EU", StringComparison.OrdinalIgnoreCase)
                && Enum.TryParse(contentId + "Eu", out InProductContentId euVariant))
            {
                contentId = euVariant;
            }

            return Build("com", ProductCode + "/" + contentId, null);
        }

        public string GetUrl(InProductContentId contentId, Dictionary<string, string> parameters) =>
            Build("com", ProductCode + "/" + contentId, parameters);

        public bool OpenHelpLink(string helpId)
        {
            if (string.IsNullOrEmpty(helpId))
            {
                return false;
            }

            Zaldaren.Instances.UrlHandler.Open(new Uri(Build("com", ProductCode + "/" + Uri.EscapeDataString(helpId), null)));
            return true;
        }

        public bool OpenHelpLink(InProductContentId? contentId, Dictionary<string, string> parameters = null)
        {
            if (contentId == null)
            {
                return false;
            }

            Zaldaren.Instances.UrlHandler.Open(new Uri(GetUrl(contentId.Value, parameters)));
            return true;
        }

        public string GetMinorVersionedUrl(InProductContentId contentId) => GetMinorVersionedUrl(contentId, "com");

        public string GetMinorVersionedUrl(InProductContentId contentId, string tld)
        {
            var version = productInformation.AssemblyVersion;
            return Build(tld, ProductCode + version.Major + "/" + version.Minor.ToString("00") + "/" + contentId, null);
        }

        // The start page's redirect host on "com"; another top-level domain (the staging "zone")
        // stands before it, as the sign-in server's addresses carry theirs.
        private static string Build(string tld, string path, Dictionary<string, string> parameters)
        {
            var host = tld == "com" ? "www.startpage.example" : "www." + tld + ".startpage.example";
            var url = "http://" + host + RedirectPath + path;
            if (parameters != null && parameters.Count > 0)
            {
                url += "?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
            }

            return url;
        }
    }
}
