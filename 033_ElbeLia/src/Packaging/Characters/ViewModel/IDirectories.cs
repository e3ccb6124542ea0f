/*
 * Input, output and decrypt directory paths with change notification, plus events for valid,
 * invalid and non-empty directories.
 */
using System;
using System.ComponentModel;

namespace ElbeLia.Packaging.Characters.ViewModel;

internal interface IDirectories : INotifyPropertyChanged
{
    event EventHandler ValidInputDirectory;
    event EventHandler InvalidInputDirectory;
    event EventHandler ValidOutputDirectory;
    event EventHandler InvalidOutputDirectory;
    /// <summary>
    /// Only the output directory has a non-empty event; input has only valid and invalid events.
    /// </summary>
    event EventHandler NonEmptyOutputDirectory;

    string Input { get; set; }
    string Output { get; set; }
    string Decrypt { get; set; }
}
