/*
 * Gives a product channel a localized label text and a WPF visibility, so that pre-release
 * channels show a name and Stable shows none. Both properties switch on the same stored value each
 * time they are read.
 */
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using Zaldaren.ThreeSixty.Design.ViewModel;
using System.Windows;using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ProductChannelLabel
        : ILabel, Design.ViewModel.ILabel
    {
        /// <summary>
        /// The channel is set only in the constructor, so Text and Visibility never change for an
        /// instance.
        /// </summary>
        private readonly Zaldaren.ThreeSixty.Model.ProductChannel productChannel;

        public ProductChannelLabel(Zaldaren.ThreeSixty.Model.ProductChannel productChannel)
        {
            this.productChannel = productChannel;
        }

        public string Text
        {
            get
            {
                // Resource names differ from the enum members: Beta maps to the Dev string.
                switch (this.productChannel)
                {
                    case ProductChannel.Canary:
                        return Properties.Resources.Canary;
                    case ProductChannel.Beta:
                        return Properties.Resources.Dev;
                    case ProductChannel.PrivateBeta:
                        return Properties.Resources.PrivateBeta;
                    // Stable and any unlisted value return an empty string. Visibility collapses
                    // those same values, so an empty label is never displayed.
                    default:
                        return string.Empty;
                }
            }
        }

        public Visibility Visibility
        {
            get
            {
                switch (this.productChannel)
                {
                    // These cases must match the non-empty cases in Text. A channel added there
                    // but not here would have its text hidden.
                    case ProductChannel.Canary:
                    case ProductChannel.Beta:
                    case ProductChannel.PrivateBeta:
                        return Visibility.Visible;

                    case ProductChannel.Stable:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }
    }
}
