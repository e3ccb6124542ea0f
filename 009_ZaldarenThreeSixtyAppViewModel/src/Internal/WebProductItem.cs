/*
 * Defines a product row for a web product whose button opens the content URL for its identifier,
 * resolved on each click through the global Instances. It passes true to GetUrl, whereas Urls
 * passes false.
 */
using System;
using System.Windows;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal class WebProductItem : ProductItem, IWebProductItem
    {
        public WebProductItem(string name, IProductItemLogo productItemLogo, InProductContentId inProductContentId)
        :
            base(name, productItemLogo, new UrlButton(Instances.UrlHandler, () => new Uri(Instances.InProductContent.GetUrl(inProductContentId, true)), ProductActionButtonText.Web))
        {
        }

        /// <summary>
        /// This is visible by default; being virtual with a protected setter lets subclasses change
        /// it.
        /// </summary>
        public virtual Visibility Visibility { get; protected set; } = Visibility.Visible;
    }
}
