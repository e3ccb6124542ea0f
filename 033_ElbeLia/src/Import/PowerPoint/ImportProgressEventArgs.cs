/*
 * Carries slide-import progress to event handlers, which may set Cancel, plus a key pairing a
 * theme number and a slide layout number.
 */
using System;

namespace ElbeLia.Import.PowerPoint;

public sealed class ImportProgressEventArgs(int currentSlide, int totalSlides) : EventArgs
{
    public int CurrentSlide { get; } = currentSlide;
    public int TotalSlides { get; } = totalSlides;
    public bool Cancel { get; set; }
}

internal readonly record struct LayoutKey(int ThemeNumber, int SlideLayoutNumber);
