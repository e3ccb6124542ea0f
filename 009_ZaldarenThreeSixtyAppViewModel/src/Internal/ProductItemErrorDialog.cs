using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The details of the failed product operations, shown from a row's error button: one line per
/// failed product with its version and error message, the title of the single failure (or that
/// several occurred), a link to the help page on install errors, and a copy of the lines to the
/// clipboard. Each ShowDialog reads the failures as they are then.
/// </summary>
internal sealed class ProductItemErrorDialog : IProductItemErrorDialog
{
    private readonly IFailedProducts failedProducts;
    private readonly IProductItemLogoFactory productItemLogoFactory;
    private readonly IApplicationIcon applicationIcon;
    private readonly IDialogFactory dialogFactory;

    public ProductItemErrorDialog(IFailedProducts failedProducts, IProductItemLogoFactory productItemLogoFactory, IApplicationIcon applicationIcon,
        IDialogFactory dialogFactory, IUrlHandler urlHandler, IInProductContent inProductContent)
    {
        this.failedProducts = failedProducts;
        this.productItemLogoFactory = productItemLogoFactory;
        this.applicationIcon = applicationIcon;
        this.dialogFactory = dialogFactory;
        LearnMore = new Command(() => urlHandler.Open(new Uri(inProductContent.GetUrl(InProductContentId.InstallationUnknownError))));
        CopyToClipboard = new Command(() => System.Windows.Clipboard.SetText(string.Join(Environment.NewLine, ErrorDescriptions)));
    }

    public BitmapSource? ApplicationIcon => applicationIcon.Icon256;

    public IProductItemLogo ProductLogo => productItemLogoFactory.Create(failedProducts.First());

    public string Title
    {
        get
        {
            var failed = failedProducts.ToList();
            return failed.Count == 1
                ? failed[0].FailedOperation.GetProductErrorTitle(failed[0].Name)
                : Properties.Resources.MultipleErrorsOccurred;
        }
    }

    public IReadOnlyList<string> ErrorDescriptions => failedProducts
        .Select(product =>
        {
            var failure = failedProducts.LastFailure(product);
            var version = failure?.Version ?? product.LatestAvailableVersion;
            return failure?.Exception?.Message is string message
                ? product.FailedOperation.GetProductVersionErrorDescription(product.Name, version, message)
                : product.FailedOperation.GetProductVersionErrorDescription(product.Name, version);
        })
        .ToList();

    public ICommand LearnMore { get; }

    public ICommand CopyToClipboard { get; }

    public bool? ShowDialog() => failedProducts.Any() ? dialogFactory.CreateProductItemErrorDialog(this).ShowDialog() : false;
}
