using System.Collections;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Audio.Design;

/// <summary>
///     Collection class with all helper methods. CollectionBase implements IList..
/// </summary>
public sealed class AudioSlidesCollection : CollectionBase
{
    /// <summary>
    ///     Gets or sets the <see cref="Zaldaren.Audio.Design.AudioSlide" />
    ///     at the specified index.
    /// </summary>
    public AudioSlide this[int index]
    {
        get => (AudioSlide)List[index];
        set => List[index] = value;
    }


    /// <summary>
    ///     Adds the specified af data.
    /// </summary>
    /// <param name="audioslide">The af data.</param>
    public int Add(AudioSlide audioslide)
    {
        // Check to see if the object already exists in the collection
        // Also accounts for nulls because IndexOf returns -1 if there are no elements (or the value isn't found)
        if (!List.Contains(audioslide))
            return List.Add(audioslide);

        // Adding a duplicate does not change the list; the index of the existing entry is returned
        // instead.
        var idx = List.IndexOf(audioslide);

        return idx;
    }

    /// <summary>
    ///     Returns the next slide
    /// </summary>
    /// <param name="thisslide">The slide to get the next from</param>
    public AudioSlide NextSlide(AudioSlide thisslide)
    {
        // A slide that is not in the list, or is the last one, is returned unchanged; callers can
        // detect the end by comparing references.
        var idx = List.IndexOf(thisslide);

        if (idx != -1)
            if (idx < Count - 1)
                return this[idx + 1];

        return thisslide;
    }

    /// <summary>
    ///     Returns the previous slide
    /// </summary>
    /// <param name="thisslide">The slide to get the previous from</param>
    public AudioSlide PreviousSlide(AudioSlide thisslide)
    {
        // The first slide, or a slide that is not in the list, is returned unchanged.
        var idx = List.IndexOf(thisslide);

        if (idx != -1)
            if (idx >= 1)
                return this[idx - 1];

        return thisslide;
    }

    /// <summary>
    ///     Copies a collection of af data.
    /// </summary>
    /// <param name="collection">The collection of af data.</param>
    public void CopyCollection(AudioSlidesCollection collection)
    {
        // Clearing happens before the null check, so passing null empties this collection.
        Clear();

        if (collection == null)
            return;

        foreach (AudioSlide af in collection)
        {
            // Each clone is a shallow copy, so reference members such as the thumbnail are shared
            // with the source slide.
            var newaf = ObjectCloner.Clone(af, CopyOptions.ShallowCopy);
            Add(newaf);
        }
    }
}
