/*
 * Describes a disposable dialog with a visibility, an optional title and message, and optional
 * primary, skip and learn-more buttons.
 */
using System;
using System.Windows;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IObsoleteDialog : IDisposable
{
    Visibility Visibility { get; }

    string? Title { get; }

    string? Message { get; }

    IButton? PrimaryAction { get; }

    IButton? SkipAction { get; }

    IButton? LearnMore { get; }
}
