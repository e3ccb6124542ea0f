/*
 * Describes the page header: its own visibility, a staging badge's visibility, a user profile and
 * a menu.
 */
using System.Windows;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IHeader
{
    Visibility Visibility { get; }

    Visibility StagingBadgeVisibility { get; }

    IProfile Profile { get; }

    Design.ViewModel.IMenuItems MenuItems { get; }
}
