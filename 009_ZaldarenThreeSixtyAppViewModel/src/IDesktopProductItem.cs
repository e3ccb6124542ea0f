/*
 * Extends the basic product item with the labels, menus, progress bar and version text that a
 * desktop product row shows. Items can be compared with each other for ordering, and they are
 * disposable, so whoever holds them must dispose them.
 */
using System;
using Zaldaren.ThreeSixty.App.ViewModel.Internal;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.Wpf.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IDesktopProductItem : IProductItem, IComparable<IDesktopProductItem>, IDisposable
{
    Design.ViewModel.ILabel ChannelLabel { get; }

    LabelType ChannelLabelType { get; }

    Wpf.ViewModel.IProgressBar ProgressBar { get; }

    Design.ViewModel.IMenuItems ProductMenuItems { get; }

    Design.ViewModel.IMenuItems ButtonMenuItems { get; }

    string InstalledVersionToolTip { get; }

    Design.ViewModel.IProductStatusLabel ProductStatusLabel { get; }

    string? SuperscriptText { get; }

    bool IsLegacyProduct { get; }
}
