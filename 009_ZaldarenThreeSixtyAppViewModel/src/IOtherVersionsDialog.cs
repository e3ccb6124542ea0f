/*
 * Describes a dialog for one product that shows its logo, name, optional superscript and a list of
 * versioned product items. Show receives the product releases, and HideCommand hides the dialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IOtherVersionsDialog
{
    Visibility Visibility { get; }

    IProductItemLogo ProductItemLogo { get; }

    string ProductName { get; }


    string? SuperscriptText { get; }

    IEnumerable<IVersionedProductItem> ProductItems { get; }

    ICommand HideCommand { get; }

    void Show(IEnumerable<IProductRelease> productReleases);
}
