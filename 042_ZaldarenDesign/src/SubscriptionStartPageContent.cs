/*
 * Supplies start page addresses for subscription login. When the network is unavailable, Uri
 * returns a local page unpacked from an embedded zip resource; otherwise it asks the in-product
 * content service for the subscription URL. BackupUri always returns the local page, which is
 * picked by culture and product name.
 */
using Zaldaren.Configuration;
using Zaldaren.Doubles.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System;
using System.IO;

namespace Zaldaren.Design
{
    /// <summary>
    ///     The login subscription content
    /// </summary>
    internal sealed class SubscriptionStartPageContent : IStartPageContent
    {
        private readonly INetworkInterface networkInterface;
        private readonly IPath path;
        private readonly IUnzipOperation unzipOperation;
        private readonly IInProductContent inProductContent;
        private readonly ICultureSetting cultureSetting;
        private readonly IProductInformation productInformation;

        private byte[] EmbeddedCopy
        {
            get
            {
                return Properties.Resources.StartPagesSubscription;
            }
        }

        public SubscriptionStartPageContent(
            INetworkInterface networkInterface,
            IPath path,
            IUnzipOperation unzipOperation,
            IInProductContent inProductContent,
            ICultureSetting cultureSetting,
            IProductInformation productInformation)
        {
            this.networkInterface = networkInterface;
            this.path = path;
            this.unzipOperation = unzipOperation;
            this.inProductContent = inProductContent;
            this.cultureSetting = cultureSetting;
            this.productInformation = productInformation;
        }

        public Uri Uri
        {
            get
            {
                // The network check runs on every read, so consecutive reads can return different
                // addresses.
                if(!networkInterface.GetIsNetworkAvailable())
                {
                    return GetLocalUri();
                }
                return GetWebUri();
            }
        }

        public Uri BackupUri
        {
            get
            {
                return GetLocalUri();
            }
        }

        private Uri GetLocalUri()
        {
            // Each call unzips the embedded archive again. Only the memory stream is disposed, and
            // the unpacked files stay in the returned directory that the Uri points into.
            using(var memoryStream = new MemoryStream(EmbeddedCopy))
            {
                var tempDirectory = unzipOperation.Unzip(memoryStream);
                // For example, culture "en-US" and a product value named Example resolve to
                // i18n\en-US\example.html inside the unpacked directory.
                var file = path.Combine(tempDirectory, @"i18n\" + cultureSetting.Culture.Name + @"\" + productInformation.Product.ToString().ToLowerInvariant() + ".html");
                return new Uri(file);
            }
        }

        private Uri GetWebUri()
        {
            var url = inProductContent.GetUrl(InProductContentId.Subscription, false);
            // The Uri constructor throws UriFormatException if the returned string is not a valid
            // absolute address.
            return new Uri(url);
        }
    }
}
