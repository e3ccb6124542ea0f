/*
 * Fills the screen recording gallery from the current project's library. Each CreateItems call
 * clears the gallery, switches to the current project, drops failed thumbnail reads so they are
 * retried, and adds one button per recording. All those buttons share one thumbnail cache. A
 * project change, or disposal of the watched project, clears that cache; disposal also empties the
 * gallery and stops watching.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.ScreenRecorder2;
using Autofac;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Ribbon.Popups;

/// <summary>
/// Supplies the screen recordings in the current project's library to the gallery.
/// </summary>
internal sealed class ScreenRecorder2RecordingsContext : IGalleryContext<ScreenRecorder2GalleryButton>
{
    private IGallery<ScreenRecorder2GalleryButton>? gallery;
    private IProject? project;

    /// <summary>
    /// Reports no selected item, as Guid.Empty.
    /// </summary>
    public Guid SelectedItemId => Guid.Empty;

    public bool CreateItems(IGallery<ScreenRecorder2GalleryButton> gallery, GalleryLoadReason reason, bool isEmpty)
    {
        gallery.ClearItems();
        this.gallery = gallery;
        // WatchProject runs before ForgetFailedReads, so after a project change the cache has
        // already been cleared.
        WatchProject(ProjectProvider.Current);
        // thumbnails that failed to read are retried on each load
        thumbnails.ForgetFailedReads();

        if (project is not null)
        {
            var recordings = ScreenRecorder2Recordings.InLibrary(project.Assets);

            foreach (var recording in recordings)
                gallery.AddItem(new ScreenRecorder2GalleryButton(gallery, Command.GetCommand("RibbonInsertScreenRecorder2Recording"), new ScreenRecorder2RecordingData(recording), thumbnails));
        }

        // Returns true even when there is no project and the gallery stays empty.
        return true;
    }

    private void WatchProject(IProject? current)
    {
        // The same project keeps its subscription and its cached thumbnails.
        if (ReferenceEquals(project, current)) return;

        if (project is not null)
            project.Disposing -= OnProjectDisposing;

        // Clearing disposes the cached frames and makes reads still in flight for the previous
        // project discard their result.
        thumbnails.Clear();
        project = current;

        if (project is not null)
            project.Disposing += OnProjectDisposing;
    }

    private void OnProjectDisposing(object? sender, EventArgs e)
    {
        gallery?.ClearItems();
        WatchProject(null);
    }

    /// <summary>
    /// Resolved from the container when the context is constructed.
    /// </summary>
    private readonly ScreenRecorder2RecordingThumbnails thumbnails =
        new(ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>());
}
