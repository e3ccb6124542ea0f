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
                CreateThemedCursor(System.Windows.Forms.Cursors.Arrow, ArrowCursorId),
                CreateThemedCursor(System.Windows.Forms.Cursors.Hand, HandCursorId),
                CreateThemedCursor(System.Windows.Forms.Cursors.IBeam, IBeamCursorId),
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
                    cursors.Add(new ProjectCursorImageInfo(cursor));
                }
            }
        }

        private IEnumerable<ICursorImageInfo> RecordingCursors =>
            story?.Recordings.OfType<IRecording>().SelectMany(recording => recording.Cursors.AsReadOnly())
            ?? Enumerable.Empty<ICursorImageInfo>();

        private static ICursorImageInfo CreateThemedCursor(System.Windows.Forms.Cursor cursor, Guid id)
        {
            var image = new Bitmap(cursor.Size.Width, cursor.Size.Height);
            using (var graphics = Graphics.FromImage(image))
            {
                cursor.Draw(graphics, new Rectangle(Point.Empty, cursor.Size));
            }
            return new CursorImageInfo(image, cursor.HotSpot, id);
        }
    }
}
