/*
 * Project metadata: per-language course ids, version, title, description, keywords, thumbnail,
 * author, size, publishing date and scenes. Duration appears both as a settable string and as a
 * TimeSpan returned by CalculateDuration. TitleForLanguage returns a title for a given ILanguage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Model;

public interface IProjectMetadata
{
    ICourseIds Id { get; }

    string LocalizationProjectId { get; set; }

    string Version { get; set; }

    string Title { get; set; }

    string Description { get; set; }

    bool SingleLanguageOutput { get; set; }

    string Keywords { get; set; }

    /// <summary>
    /// Thumbnail is get-only, while ThumbnailFilePath and ThumbnailSlideMetadata beside it can be
    /// set.
    /// </summary>
    Image Thumbnail { get; }

    string ThumbnailFilePath { get; set; }

    IList<ISceneMetadata> SceneMetadatas { get; }

    ISlideMetadata ThumbnailSlideMetadata { get; set; }

    IProjectAuthor Author { get; }

    Size Size { get; }

    string Duration { get; set; }

    DateTime DatePublished { get; set; }

    /// <summary>
    /// Callers get a read-only collection, so they cannot add or remove linked review items through
    /// it.
    /// </summary>
    IReadOnlyCollection<string> LinkedReviewItems { get; }

    TimeSpan CalculateDuration();

    string TitleForLanguage(ILanguage language);
}
