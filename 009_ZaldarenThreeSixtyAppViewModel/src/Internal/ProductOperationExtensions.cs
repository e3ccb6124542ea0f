/*
 * Builds user-facing messages about download, install and uninstall operations on products. Each
 * extension method on ProductOperation picks one of three resource strings by operation and,
 * except for the plain failure text, fills it with a product name, a count, a version or an error
 * message through string.Format. Any operation value other than those three throws
 * ArgumentOutOfRangeException. The methods share no state and can be called in any order.
 */
using System;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;


using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
internal static class ProductOperationExtensions
{
    /// <summary>
    /// Returns the resource text unchanged, with no product details inserted, so it suits a generic
    /// failure message.
    /// </summary>
    public static string GetFailedDescription( this ProductOperation productOperation )
    {
        switch( productOperation )
        {
            case ProductOperation.Download:
                // Download failure text comes from the Zaldaren.Wpf resources, unlike every other
                // string here, which comes from this assembly's Resources.
                return Zaldaren.Wpf.Properties.Resources.DownloadFailed;

            case ProductOperation.Install:
                return Resources.InstallFailed;

            case ProductOperation.Uninstall:
                return Resources.UninstallFailed;

            default:
                // Also reached by an undefined enum value cast from an integer, since only the
                // three named members are matched.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Same switch-then-format shape as the methods below, with the product name as the only format
    /// argument.
    /// </summary>
    public static string GetSingleProductFailedDescription( this ProductOperation productOperation,  string productName )
    {
        var format = productOperation switch
        {
            ProductOperation.Download => Resources.SingleProductDownloadFailedFormat,
            ProductOperation.Install => Resources.SingleProductInstallFailedFormat,
            ProductOperation.Uninstall => Resources.SingleProductUninstallFailedFormat,
            _ => throw new ArgumentOutOfRangeException()
        };

        // The product name fills placeholder {0}, and a null name is written as an empty string by
        // string.Format.
        return string.Format( format, productName );
    }

    public static string GetMultipleProductFailedDescription( this ProductOperation productOperation, int count )
    {
        var format = productOperation switch
        {
            ProductOperation.Download => Resources.MultipleProductDownloadFailedFormat,
            ProductOperation.Install => Resources.MultipleProductInstallFailedFormat,
            ProductOperation.Uninstall => Resources.MultipleProductUninstallFailedFormat,
            _ => throw new ArgumentOutOfRangeException()
        };

        // The count is formatted with the current culture, so 3 fills {0} as "3".
        return string.Format( format, count );
    }

    /// <summary>
    /// Success text is produced for a single named product only.
    /// </summary>
    public static string GetProductSuccessfulDescription( this ProductOperation productOperation, string productName )
    {
        var format = productOperation switch
        {
            ProductOperation.Download => Resources.ProductDownloadSuccessfulFormat,
            ProductOperation.Install => Resources.ProductInstallSuccessfulFormat,
            ProductOperation.Uninstall => Resources.ProductUninstallSuccessfulFormat,
            _ => throw new ArgumentOutOfRangeException()
        };

        return string.Format( format, productName );
    }

    /// <summary>
    /// Produces a title rather than a description, again filling the product name into {0}.
    /// </summary>
    public static string GetProductErrorTitle( this ProductOperation productOperation, string productName )
    {
        var format = productOperation switch
        {
            ProductOperation.Download => Resources.ProductDownloadErrorTitleFormat,
            ProductOperation.Install => Resources.ProductInstallErrorTitleFormat,
            ProductOperation.Uninstall => Resources.ProductUninstallErrorTitleFormat,
            _ => throw new ArgumentOutOfRangeException()
        };

        return string.Format( format, productName );
    }

    /// <summary>
    /// This overload uses the formats without a message, passing the name as {0} and the version as
    /// {1}.
    /// </summary>
    public static string GetProductVersionErrorDescription( this ProductOperation productOperation, string productName, Version version )
    {
        var format = productOperation switch
        {
            ProductOperation.Download => Resources.ProductVersionDownloadErrorDescriptionNoMessageFormat,
            ProductOperation.Install => Resources.ProductVersionInstallErrorDescriptionNoMessageFormat,
            ProductOperation.Uninstall => Resources.ProductVersionUninstallErrorDescriptionNoMessageFormat,
            _ => throw new ArgumentOutOfRangeException()
        };

        // The Version is written through its ToString, so 1.2.3 fills {1} as "1.2.3".
        return string.Format( format, productName, version );
    }


    /// <summary>
    /// This overload adds the error message as a third argument, {2}, and uses the formats that
    /// include it.
    /// </summary>
    public static string GetProductVersionErrorDescription( this ProductOperation productOperation, string productName, Version version, string errorMessage )
    {
        var format = productOperation switch
        {
            ProductOperation.Download => Resources.ProductVersionDownloadErrorDescriptionFormat,
            ProductOperation.Install => Resources.ProductVersionInstallErrorDescriptionFormat,
            ProductOperation.Uninstall => Resources.ProductVersionUninstallErrorDescriptionFormat,
            _ => throw new ArgumentOutOfRangeException()
        };

        // String.Format ignores extra arguments but throws FormatException for a placeholder index
        // beyond the three supplied.
        return string.Format( format, productName, version, errorMessage );
    }
}
