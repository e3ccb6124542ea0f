/*
 * Supplies the cursor buttons for a cursor gallery from the current project's CursorContext, in up
 * to three groups: project cursors, each recording's cursors, and the current theme's cursors.
 * CreateItems rebuilds the list only when the project Guid changes, when the context Version rises
 * above the last one seen, or after the project is disposed; otherwise the existing items stay. A
 * recording cursor is left out when ThemeCursorExists reports a match among the theme cursors.
 * Section headings are added only when the load reason is not Gallery. After a rebuild, the
 * context subscribes to the project's Disposing event so the gallery is cleared when the project
 * goes away.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class MouseGalleryButtonContext : IGalleryContext<MouseGalleryButton>
    {
        /// <summary>
        /// The project whose Disposing event is subscribed; always set through Project so the
        /// subscription moves with it.
        /// </summary>
        private IProject _project;
        private IGallery<MouseGalleryButton> _gallery;
        /// <summary>
        /// Cache state that decides whether CreateItems rebuilds; the version starts at -1 so that
        /// any context version of 0 or more triggers the first build.
        /// </summary>
        private bool itemsCreated;
        private Guid lastProjectGuid = Guid.Empty;
        private int lastCursorContextVersion = -1;

        /// <summary>
        /// Guid.Empty when exFormatterContext has no cursor.
        /// </summary>
        public Guid SelectedItemId => exFormatterContext.Cursor?.CursorID ?? Guid.Empty;

        private IProject Project
        {
            get => _project;
            set
            {
                // Assigning the same project again returns early, so the handler is never attached
                // twice.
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

        /// <summary>
        /// Also cleared from the project side: it drops the subscription and clears the gallery,
        /// and resetting itemsCreated makes the next CreateItems rebuild. _gallery has already been
        /// set, because CreateItems stores it before assigning Project.
        /// </summary>
        private void project_Disposing(object sender, EventArgs e)
        {
            if (_project != null)
            {
                _project.Disposing -= project_Disposing;
                _project = null;
            }
            _gallery.ClearItems();
            itemsCreated = false;
        }

        public bool CreateItems(IGallery<MouseGalleryButton> gallery, GalleryLoadReason reason, bool isEmpty)
        {
            // Stored so that project_Disposing can clear this gallery later.
            _gallery = gallery;

            // With no project or no cursor context, the gallery is left as it is, and the method
            // still returns true.
            if (StoryFile.CurrentProject?.CursorContext != null)
            {
                // A different project resets the version to -1, so the version check below also
                // passes for the new project.
                if (!lastProjectGuid.Equals(StoryFile.CurrentProject.Guid))
                {
                    itemsCreated = false;
                    lastCursorContextVersion = -1;
                    lastProjectGuid = StoryFile.CurrentProject.Guid;
                }

                // Only a higher version forces a rebuild; for example, a last version of 3 and a
                // current version of 4 rebuilds, but a current version of 3 keeps the items.
                if (StoryFile.CurrentProject.CursorContext.Version > lastCursorContextVersion)
                {
                    lastCursorContextVersion = StoryFile.CurrentProject.CursorContext.Version;
                    itemsCreated = false;
                }

                if (!itemsCreated)
                {
                    // The flag is set before building, so a rebuild runs at most once per detected
                    // change.
                    itemsCreated = true;
                    gallery.ClearItems();
                    // The ribbon's own gallery strip leaves out the section headings.
                    bool showSubCategories = reason != GalleryLoadReason.Gallery;

                    // Add project cursors
                    List<ICursorImageInfo> cursors = StoryFile.CurrentProject.CursorContext.GetProjectCursors();
                    // The heading is added only when there is at least one project cursor.
                    if (cursors.Count > 0)
                    {
                        AddHeading(gallery, showSubCategories, Resources.CursorsInProject);

                        foreach (ICursorImageInfo icursor in cursors)
                        {
                            // The gallery object must also implement
                            // IGalleryEvents<MouseGalleryButton>; otherwise this cast throws
                            // InvalidCastException.
                            MouseGalleryButton galleryButton = new MouseGalleryButton((IGalleryEvents<MouseGalleryButton>) gallery, Command.GetCommand("MouseCursor"), icursor);
                            gallery.AddItem(galleryButton);
                        }
                    }

                    // Add recording cursors, excluding any cursor from recordings that is the same as the current themes
                    List<ICursorImageInfo> currentThemeCursors = StoryFile.CurrentProject.CursorContext.GetThemedCursors();
                    // The counter is 1-based and goes up for every recording, even one whose
                    // buttons are all filtered out. If recording 1 adds nothing and recording 2
                    // adds cursors, the heading says recording 2.
                    int recordingCount = 1;
                    foreach (ElbeLia.Capture.Interfaces.IRecording recording in StoryFile.CurrentProject.Recordings)
                    {
                        if (recording.Cursors.Count > 0)
                        {
                            List<MouseGalleryButton> galleryButtons = new List<MouseGalleryButton>();
                            // Each recording cursor is cast to IProjectCursorImageInfo by the
                            // foreach.
                            foreach (IProjectCursorImageInfo icursor in recording.Cursors)
                            {
                                if (!ThemeCursorExists(icursor, currentThemeCursors))
                                {
                                    MouseGalleryButton galleryButton = new MouseGalleryButton((IGalleryEvents<MouseGalleryButton>) gallery, Command.GetCommand("MouseCursor"), icursor);
                                    galleryButtons.Add(galleryButton);
                                }
                            }
                            // Buttons are collected first so that a heading appears only when at
                            // least one cursor survives the theme filter.
                            if (galleryButtons.Count > 0)
                            {
                                AddHeading(gallery, showSubCategories, string.Format(Resources.CursorsInRecordingX, recordingCount));
                                galleryButtons.ForEach(gallery.AddItem);
                            }
                        }
                        recordingCount++;
                    }

                    // Add current theme cursors
                    if (currentThemeCursors.Count > 0)
                    {
                        AddHeading(gallery, showSubCategories, Resources.CurrentThemeCursors);

                        foreach (ICursorImageInfo cursor in currentThemeCursors)
                        {
                            MouseGalleryButton galleryButton = new MouseGalleryButton((IGalleryEvents<MouseGalleryButton>) gallery, Command.GetCommand("MouseCursor"), cursor);
                            gallery.AddItem(galleryButton);
                        }
                    }

                    // Subscribes to the project's Disposing event only after a successful rebuild.
                    Project = StoryFile.CurrentProject;
                    // Clears the context's dirty state once the gallery matches it.
                    StoryFile.CurrentProject.CursorContext.ClearDirty();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when the recording cursor should be left out. It compares icon images with
        /// ImagingHelper.IsEqual while holding both items' SyncRoot locks. A cursor without an
        /// image also returns true, but only when at least one theme cursor exists; with an empty
        /// theme list the loop never runs and the result is false. The recording cursor's icon is
        /// fetched again for each theme cursor.
        /// </summary>
        private bool ThemeCursorExists(ICursorImageInfo info, List<ICursorImageInfo> themeCursors)
        {
            lock (info.SyncRoot)
            {
                foreach (ICursorImageInfo cursor in themeCursors)
                {
                    lock (cursor.SyncRoot)
                    {
                        using (var icon = info.GetIcon())
                        {
                            var obj = icon?.Image;
                            if (obj == null)
                            {
                                return true;
                            }

                            using (var icon2 = cursor.GetIcon())
                            {
                                if (ImagingHelper.IsEqual(icon2?.Image, obj))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Adds the heading only when show is true; the caller passes false for the ribbon's own
        /// gallery strip.
        /// </summary>
        private void AddHeading(IGallery<MouseGalleryButton> gallery, bool show, string text)
        {
            if (show)
            {
                gallery.AddHeading(text);
            }
        }
    }
}
