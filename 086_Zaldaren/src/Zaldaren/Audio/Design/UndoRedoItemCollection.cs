using System.Collections.Generic;

namespace Zaldaren.Audio.Design;

/// <summary>
/// One state of the audio editor on its undo stack: the working file's chain of data blocks (each
/// as its source file, sample range, normalization and gain), with the markers, slides, zoom,
/// scroll position and selection of that moment.
/// </summary>
public sealed class UndoRedoItemCollection
{
    public UndoRedoItemCollection(DataBlock root, AudioAction action, MarkerCollection markers, float zoom, int scrollbarvalue, AudioSlidesCollection slides, long selectionstart, long selectionend)
    {
        var items = new List<UndoRedoItem>();
        for (DataBlock block = root; block != null; block = block.Next)
        {
            items.Add(new UndoRedoItem
            {
                sourcefilename = block.SourceFile?.FileName ?? string.Empty,
                start = block.SourceFileSampleStart,
                end = block.SourceFileSampleEnd,
                normalizeneg = block.NormalizeNeg,
                normalizepos = block.NormalizePos,
                gain = block.Gain,
            });
        }
        Items = items.ToArray();
        Action = action;
        Markers = new MarkerCollection(false);
        Markers.CopyCollection(markers);
        Slides = new AudioSlidesCollection();
        Slides.CopyCollection(slides);
        Zoom = zoom;
        ScrollbarValue = scrollbarvalue;
        SelectionStart = selectionstart;
        SelectionEnd = selectionend;
    }

    public UndoRedoItem[] Items { get; }

    public AudioAction Action { get; }

    public MarkerCollection Markers { get; }

    public AudioSlidesCollection Slides { get; }

    public float Zoom { get; }

    public int ScrollbarValue { get; }

    public long SelectionStart { get; }

    public long SelectionEnd { get; }
}

/// <summary>One data block of a saved editor state.</summary>
public sealed class UndoRedoItem
{
    public string sourcefilename;
    public long start;
    public long end;
    public float normalizeneg;
    public float normalizepos;
    public int gain;
}
