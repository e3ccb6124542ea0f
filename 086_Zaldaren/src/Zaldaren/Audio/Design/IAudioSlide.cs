/*
 * Declares a slide with a read-only index, title, thumbnail, audio flags and original file name;
 * FileName is its only settable member.
 */
using System;

namespace Zaldaren.Audio.Design
{
    public interface IAudioSlide
    {
        int Index { get; }
        string Title { get; }
        string FileName { get; set; }
        System.Drawing.Image ThumbNail { get; }
        bool RemoveAudio { get; }
        bool HasAudio { get; }
        string OriginalFilename { get; }
    }
}
