/*
 * Turns in-product content identifiers into Uri objects for the app's links. Every property asks
 * the content service again on each read, passing false as the second argument, and builds a new
 * Uri. A changed URL is therefore seen on the next read, and a string that new Uri rejects throws
 * at read time rather than at construction. About and WhatsNew build a fresh dictionary, keyed by
 * product family, on every read.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal class Urls : IUrls
    {
        private readonly IInProductContent inProductContent;

        public Urls(IInProductContent inProductContent)
        {
            this.inProductContent = inProductContent;
        }

        public Uri CreateZaldarenId => new(inProductContent.GetUrl(InProductContentId.CreateZaldarenId, false));

        public Uri ForgotPassword => new(inProductContent.GetUrl(InProductContentId.ForgotPassword, false));

        public Uri ProfileAndAccount => new(inProductContent.GetUrl(InProductContentId.ProfileAndAccount, false));

        public Uri ProfileAndAccountEu => new(inProductContent.GetUrl(InProductContentId.ProfileAndAccountEu, false));

        public Uri Subscribe => new(inProductContent.GetUrl(InProductContentId.Subscribe, false));

        public Uri Renew => new(inProductContent.GetUrl(InProductContentId.Renew, false));

        public Uri InvalidSubscription => new(inProductContent.GetUrl(InProductContentId.SubscriptionError, false));

        public Uri ProxyHelp => new(inProductContent.GetUrl(InProductContentId.AppProxyHelp, false));

        /// <summary>
        /// About has no Common entry, unlike WhatsNew, so indexing About with ProductFamily.Common
        /// throws KeyNotFoundException.
        /// </summary>
        public IReadOnlyDictionary<ProductFamily, Uri> About => new Dictionary<ProductFamily, Uri>
        {
            [ProductFamily.Landara] = new(inProductContent.GetUrl(InProductContentId.AboutA360, false)),
            [ProductFamily.Storyline] = new(inProductContent.GetUrl(InProductContentId.AboutStoryline, false)),
            [ProductFamily.Studio] = new(inProductContent.GetUrl(InProductContentId.AboutStudio, false)),
            [ProductFamily.Content] = new(inProductContent.GetUrl(InProductContentId.AboutContent, false)),
        };

        /// <summary>
        /// Each read calls GetUrl five times and allocates a new dictionary, even when the caller
        /// looks up only one family.
        /// </summary>
        public IReadOnlyDictionary<ProductFamily, Uri> WhatsNew => new Dictionary<ProductFamily, Uri>
        {
            [ProductFamily.Common] = new(inProductContent.GetUrl(InProductContentId.CommonWhatsNew, false)),
            [ProductFamily.Landara] = new(inProductContent.GetUrl(InProductContentId.LandaraWhatsNew, false)),
            [ProductFamily.Storyline] = new(inProductContent.GetUrl(InProductContentId.StorylineWhatsNew, false)),
            [ProductFamily.Studio] = new(inProductContent.GetUrl(InProductContentId.StudioWhatsNew, false)),
            [ProductFamily.Content] = new(inProductContent.GetUrl(InProductContentId.ContentWhatsNew, false)),
        };
    }
}
