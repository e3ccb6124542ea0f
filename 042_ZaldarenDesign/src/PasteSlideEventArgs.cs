/*
 * Event data for pasting a slide of type T, carrying the project sizes before and after so
 * handlers can compare them.
 */
using System;
using Zaldaren.Model;
using System.Drawing;

namespace Zaldaren.Design
{
    public class PasteSlideEventArgs<T> : EventArgs where T : ISlideBase
    {
        public T Slide { get; }
        public Size OldProjectSize { get; }
        public Size NewProjectSize { get; }
        /// <summary>
        /// Tells an import apart from an ordinary paste.
        /// </summary>
        public bool IsImport { get; }

        public PasteSlideEventArgs(T slideBase, Size oldProjectSize, Size newProjectSize, bool isImport)
        {
            Slide = slideBase;
            OldProjectSize = oldProjectSize;
            NewProjectSize = newProjectSize;
            IsImport = isImport;
        }
    }
}
