/*
 * Fills a gallery with one insert-recording button for each recording in the current project.
 * Unlike a cached context, CreateItems clears and rebuilds on every call. The selected id is the
 * effect id looked up from the current cursor's mouse effect. When recordings exist, the context
 * subscribes to the project's Disposing event so the gallery is emptied when the project goes
 * away.
 */
using System;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Shapes;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class RecordingsContext : IGalleryContext<RecordingsGalleryButton>
    {
        private IProject _project;
        private IGallery<RecordingsGalleryButton> _gallery;

        public Guid SelectedItemId
        {
            get
            {
                IMouseCursorShape cursor = exFormatterContext.Cursor;
                if (cursor != null)
                {
                    // The selected id comes from the cursor's mouse effect through CursorLookup,
                    // not from a recording.
                    return CursorLookup.GetEffectId(cursor.MouseEffect);
                }
                return Guid.Empty;
            }
        }

        private IProject Project
        {
            get => _project;
            set
            {
                // Reassigning the same project is a no-op, which prevents attaching the handler
                // twice across repeated CreateItems calls.
                if (_project == value)
                {
                    return;
                }
                if (_project != null)
                {
                    _project.Disposing -= project_Disposing;
                }
                _project = value;
                if (_project != null)
                {
                    _project.Disposing += project_Disposing;
                }
            }
        }

        private void project_Disposing(object sender, EventArgs e)
        {
            if (this._project != null)
            {
                this._project.Disposing -= project_Disposing;
                this._project = null;
            }
            // _gallery is always set here, because CreateItems stores it before the subscription
            // is made.
            this._gallery.ClearItems();
        }

        public bool CreateItems(IGallery<RecordingsGalleryButton> gallery, GalleryLoadReason reason, bool isEmpty)
        {
            // Cleared on every call, so a project with no recordings, or no project at all, leaves
            // the gallery empty.
            gallery.ClearItems();
            _gallery = gallery;
            if (StoryFile.CurrentProject != null && StoryFile.CurrentProject.Recordings != null && StoryFile.CurrentProject.Recordings.Count > 0)
            {
                StoryFile.CurrentProject.Recordings.ForEach(delegate (Zaldaren.Capture.Recording.IRecordingBase recording)
                {
                    // Each recording's Guid becomes the button id, and the recording is cast to
                    // the ElbeLia IRecording interface.
                    gallery.AddItem(new RecordingsGalleryButton(gallery, Command.GetCommand("RibbonInsertRecording"), new RecordingPopupData(recording.Guid, (ElbeLia.Capture.Interfaces.IRecording)recording)));
                });
                // Subscribes only when at least one recording was added.
                Project = StoryFile.CurrentProject;
            }
            return true;
        }
    }
}
