/*
 * Describes a product item tied to a Version, with a command that opens its release notes.
 */
using System;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IVersionedProductItem : IProductItem
{
    Version Version { get; }

    ICommand OpenReleaseNotesCommand { get; }
}
