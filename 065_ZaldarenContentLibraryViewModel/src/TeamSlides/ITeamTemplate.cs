/*
 * Declares a published team template. It carries ids for itself, its source, its user and its
 * folder, a name, a description and an author name. It also has a publish time, a file size in
 * bytes, a Size, its slides and a settable archived flag.
 */
using System.Drawing;
using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamTemplate
{
    string Id { get; }

    string SourceId { get; }

    string UserId { get; }

    string FolderId { get; }

    string Name { get; }

    string Description { get; }

    DateTimeOffset PublishedAt { get; }

    ulong FileSizeBytes { get; }

    Size Size { get; }

    IEnumerable<ITeamSlide> Slides { get; }

    string AuthorName { get; }

    bool Archived { get; set; }
}
