/*
 * Answers product identity questions for one Product: versions, names and trademark lists. Most
 * version and name properties pass straight through to the injected base object. The Product value
 * comes from the constructor and drives MonikeredProductName, Trademarks and
 * AboutCommandProductName, while the title bar name goes through the subscription channel
 * information.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Model;

namespace Zaldaren
{
    internal sealed class ProductInformation : IProductInformation
    {
        private const string LandaraTrademark = "Zaldaren 360";

        private readonly IProductInformationBase productInformationBase;
        private readonly IBuildConfiguration buildConfiguration;
        private readonly ISubscriptionChannelInformation subscriptionChannelInformation;

        public System.Version AssemblyVersion => productInformationBase.AssemblyVersion;

        public int BuildConfigurationMajorVersion => productInformationBase.BuildConfigurationMajorVersion;

        public string ChannelVersionedPathSegment => productInformationBase.ChannelVersionedPathSegment;

        public string InformationalVersion => productInformationBase.InformationalVersion;

        public string ProductEnumAsString => productInformationBase.ProductEnumAsString;

        public string ProductName => productInformationBase.ProductName;

        public string VersionedPathSegment => productInformationBase.VersionedPathSegment;

        /// <summary>
        /// This is built on each read as "v" plus the informational version, so "1.2.3" gives
        /// "v1.2.3".
        /// </summary>
        public string FriendlyVersion => CreateFullVersionString();

        public string MonikeredProductName
        {
            get
            {
                // Example: Storyline with build configuration major version 3 gives "Storyline 3".
                if (!string.IsNullOrWhiteSpace(Moniker))
                {
                    return $"{Product} {Moniker}";
                }

                return Product.ToString();
            }
        }

        public Product Product { get; }

        public string[] Trademarks
        {
            get
            {
                // Every list starts with "Zaldaren 360", so the 360 apps and services return only
                // that entry.
                var candidates = new List<string> { LandaraTrademark };

                // Each read builds a new list and array.
                switch (Product)
                {
                    case Product.Presenter:
                    case Product.Quizmaker:
                    case Product.Storyline:
                    case Product.Engage:
                    case Product.Replay:
                        // Example: Replay gives "Zaldaren 360", "Replay", "Zaldaren Replay".
                        candidates.Add(Product.ToString());
                        candidates.Add($"Zaldaren {Product}");
                        break;

                    // Peek gets its bare name but no "Zaldaren Peek" entry.
                    case Product.Peek:
                        candidates.Add(Product.ToString());
                        break;

                    case Product.DesktopApp:
                    case Product.DesktopService:
                    case Product.InstallerService:
                    case Product.CharacterPackager:
                    case Product.StorylineInstallerService:
                    case Product.StorylineDesktopService:
                    case Product.ScreenRecorder:
                        // These return before anything is added, leaving only the "Zaldaren 360"
                        // entry.
                        return candidates.ToArray();

                    // ClosedCaptionsEditor, PublishToMp4, TemplatePackager, Studio and Unknown
                    // reach this case and throw, as do undefined values.
                    default:
                        throw new ArgumentOutOfRangeException($"Trademarks for the {Product} product are not defined");
                }

                return candidates.ToArray();
            }
        }

        /// <summary>
        /// The name comes from the subscription channel information, with ProductName as the base
        /// text.
        /// </summary>
        public string TitleBarProductName =>
            subscriptionChannelInformation.AppendChannelIdIfSet(ProductName);

        public string AboutCommandProductName => Product.ToString();

        public string LmsPublishingProductName => ProductName;

        /// <summary>
        /// It is formatted with the current UI culture on every read, so MonikeredProductName
        /// follows that culture at the time of the call.
        /// </summary>
        private string Moniker => BuildConfigurationMajorVersion.ToString(CultureInfo.CurrentUICulture);

        public ProductInformation(
            IProductInformationBase productInformationBase,
            IBuildConfiguration buildConfiguration,
            ISubscriptionChannelInformation subscriptionChannelInformation,
            Product product)
        {
            this.productInformationBase = productInformationBase;
            this.buildConfiguration = buildConfiguration;
            this.subscriptionChannelInformation = subscriptionChannelInformation;
            Product = product;
        }

        private string CreateFullVersionString()
        {
            return $"v{InformationalVersion}";
        }
    }
}
