/*
 * Defines how team slides metadata is serialized to a string and how a zipped package is
 * published. A package can be published either as a new template in a team folder or as a
 * replacement for an existing team template.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.TeamSlides;

internal interface ITeamSlidesSerializer
{
    /// <summary>
    /// Combines project metadata, the included slide metadata, the package key and checksum, and
    /// the template and folder identifiers into a single string.
    /// </summary>
    string SerializeMetadata(
        IProjectMetadata projectMetadata,
        IEnumerable<ISlideMetadata> includedSlideMetadata,
        string packageKey,
        string packageChecksum,
        string templateSourceId,
        string templateName,
        string folderId);
}

internal interface ITeamSlidesPublisher
{
    /// <summary>
    /// Both publish methods take the zip file path and a template source id, report fractional
    /// progress through IProgress&lt;double&gt;, and accept a cancellation token.
    /// </summary>
    Task CreateNewAsync(
        string templateSourceId,
        string templateName,
        ITeamFolder teamFolder,
        IEnumerable<ISlideMetadata> includedSlideMetadata,
        string zipFilePath,
        IProgress<double> progress,
        CancellationToken cancellationToken);

    Task ReplaceExistingAsync(
        string templateSourceId,
        ITeamTemplate teamTemplate,
        IEnumerable<ISlideMetadata> includedSlideMetadata,
        string zipFilePath,
        IProgress<double> progress,
        CancellationToken cancellationToken);
}
