/*
 * Defines a product item bound to one release version, whose release-notes command opens the notes
 * URL through the URL handler.
 */
using System;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class VersionedProductItem : ProductItem, IVersionedProductItem
    {
        public VersionedProductItem
        (
            string name,
            IProductItemLogo productItemLogo,
            IButton button,
            Version version,
            Uri? releaseNotesUri,
            IUrlHandler urlHandler
        )
        :
            base(name, productItemLogo, button)
        {
            Version = version;
            // The URI is captured at construction and never changes, and when it is null,
            // executing the command does nothing.
            OpenReleaseNotesCommand = new Command(() =>
            {
                if (releaseNotesUri != null)
                {
                    urlHandler.Open(releaseNotesUri, true);
                }
            });
        }

        public Version Version { get; }

        public ICommand OpenReleaseNotesCommand { get; }
    }
}
