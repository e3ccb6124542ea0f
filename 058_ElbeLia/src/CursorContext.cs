using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Shapes;

namespace ElbeLia
{
    /// <summary>
    /// The mouse cursors of a story: its own (project) cursors, those its recordings show and the
    /// cursors of the current system theme, each found by its id.
    /// </summary>
    [Serializable]
    public sealed class CursorContext
    {
        // Fixed ids of the theme's cursors, so a cursor shape finds its theme cursor again.
        private static readonly Guid ArrowCursorId = new Guid("5d3f1c2e-7a44-4b1e-9a0f-3c6b8e2d1a01");
        private static readonly Guid HandCursorId = new Guid("5d3f1c2e-7a44-4b1e-9a0f-3c6b8e2d1a02");
        private static readonly Guid IBeamCursorId = new Guid("5d3f1c2e-7a44-4b1e-9a0f-3c6b8e2d1a03");

        private readonly List<ICursorImageInfo> cursors = new List<ICursorImageInfo>();
        private readonly IStory story;
        private int version;
        private bool dirty;
        [NonSerialized]
        private List<ICursorImageInfo> themedCursors;

        public CursorContext()
        {
        }

        public CursorContext(IStory story)
        {
            this.story = story;
        }

        /// <summary>The cursors of the story.</summary>
        public IList<ICursorImageInfo> Cursors => cursors;

        /// <summary>Counts the changes of the story's cursors, so a cursor gallery knows when to fill again.</summary>
        public int Version => version;

        /// <summary>Whether the story's cursors changed since the last ClearDirty.</summary>
        public bool IsDirty => dirty;

        public void ClearDirty() => dirty = false;

        /// <summary>The cursors that the user added to the story.</summary>
        public List<ICursorImageInfo> GetProjectCursors() =>
            cursors.Where(cursor => cursor is IProjectCursorImageInfo { AddedByUser: true }).ToList();

        /// <summary>Adds the cursor of a cursor file (.cur, .ani) to the story's cursors, as the user's.</summary>
        public ICursorImageInfo CreateCursor(string fileName)
        {
            using (var cursor = new System.Windows.Forms.Cursor(fileName))
            {
                var projectCursor = new ProjectCursorImageInfo(CreateCursorImageInfo(cursor, Guid.NewGuid()), true);
                Add(projectCursor);
                return projectCursor;
            }
        }

        private void Add(ICursorImageInfo cursor)
        {
            cursors.Add(cursor);
            version++;
            dirty = true;
        }

        /// <summary>The cursor with the given id among the story's, its recordings' and the theme's; null when none has it.</summary>
        public ICursorImageInfo GetCursor(Guid id) =>
            cursors.FirstOrDefault(cursor => cursor.Id == id)
            ?? RecordingCursors.FirstOrDefault(cursor => cursor.Id == id)
            ?? GetThemedCursors().FirstOrDefault(cursor => cursor.Id == id);

        /// <summary>The theme's text cursor, which typing steps show.</summary>
        public ICursorImageInfo IBeamCursor => GetThemedCursors().First(cursor => cursor.Id == IBeamCursorId);

        /// <summary>The cursors of the current system theme: arrow, hand and text cursor.</summary>
        public List<ICursorImageInfo> GetThemedCursors()
        {
            return themedCursors ??= new List<ICursorImageInfo>
            {
                CreateCursorImageInfo(System.Windows.Forms.Cursors.Arrow, ArrowCursorId),
                CreateCursorImageInfo(System.Windows.Forms.Cursors.Hand, HandCursorId),
                CreateCursorImageInfo(System.Windows.Forms.Cursors.IBeam, IBeamCursorId),
            };
        }

        /// <summary>
        /// Copies each cursor that a cursor shape of the story shows and the story does not hold yet
        /// (a recording's or the theme's) into the story's cursors, so they stay with the story.
        /// </summary>
        public void SyncToProjectCursors()
        {
            if (story == null)
            {
                return;
            }

            var used = story.GetAllShapes().OfType<IMouseCursorShape>().Select(shape => shape.CursorID).Distinct().ToList();
            foreach (var id in used)
            {
                if (cursors.Any(cursor => cursor.Id == id))
                {
                    continue;
                }

                var cursor = GetCursor(id);
                if (cursor != null)
                {
                    Add(new ProjectCursorImageInfo(cursor));
                }
            }
        }

        private IEnumerable<ICursorImageInfo> RecordingCursors =>
            story?.Recordings.OfType<IRecording>().SelectMany(recording => recording.Cursors.AsReadOnly())
            ?? Enumerable.Empty<ICursorImageInfo>();

        private static ICursorImageInfo CreateCursorImageInfo(System.Windows.Forms.Cursor cursor, Guid id)
        {
            // Drawn at the system's cursor size.
            var size = System.Windows.Forms.SystemInformation.CursorSize;
            var image = new Bitmap(size.Width, size.Height);
            using (var graphics = Graphics.FromImage(image))
            {
                cursor.Draw(graphics, new Rectangle(Point.Empty, size));
            }
            return new CursorImageInfo(image, cursor.HotSpot, id);
        }
    }
}
