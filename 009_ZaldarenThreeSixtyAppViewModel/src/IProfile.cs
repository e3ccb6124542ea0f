/*
 * Describes a user profile that raises property-change notifications and has an optional avatar,
 * name and email, channel labels and a visibility. EmailAddress is the only settable member.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IProfile : INotifyPropertyChanged
{
    BitmapSource? Avatar { get; }

    IEnumerable<Design.ViewModel.ILabel> Channels { get; }

    string? EmailAddress { get; set; }

    string? Name { get; }

    Visibility Visibility { get; }
}
