using System.Collections.Generic;
using System.Linq;
using Zaldaren.IO;
using Zaldaren.Model;

namespace ElbeLia.TeamSlides;

/// <summary>
/// Writes a team project's metadata in the shape the team slides manifest gives it back
/// (snake_case keys through the 360 serializer): its name, description, slide size, folder, source id, the
/// uploaded package's key and checksum, and the slides it shares.
/// </summary>
internal sealed class TeamSlidesSerializer : ITeamSlidesSerializer
{
    private readonly ISerializer serializer;

    public TeamSlidesSerializer(ISerializer serializer)
    {
        this.serializer = serializer;
    }

    public string SerializeMetadata(
        IProjectMetadata projectMetadata,
        IEnumerable<ISlideMetadata> includedSlideMetadata,
        string packageKey,
        string packageChecksum,
        string templateSourceId,
        string templateName,
        string folderId)
    {
        return serializer.Serialize(new TemplateMetadata
        {
            Name = templateName,
            Description = projectMetadata.Description ?? string.Empty,
            Width = projectMetadata.Size.Width,
            Height = projectMetadata.Size.Height,
            FolderId = folderId,
            SourceId = templateSourceId,
            PackageKey = packageKey,
            PackageChecksum = packageChecksum,
            // A slide's source id is its guid in the project, which the importer matches.
            Slides = includedSlideMetadata.Select(slide => new SlideMetadata { SourceId = slide.Id, Name = slide.Name }).ToList()
        });
    }

    private sealed class TemplateMetadata
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string FolderId { get; set; }
        public string SourceId { get; set; }
        public string PackageKey { get; set; }
        public string PackageChecksum { get; set; }
        public List<SlideMetadata> Slides { get; set; }
    }

    private sealed class SlideMetadata
    {
        public string SourceId { get; set; }
        public string Name { get; set; }
    }
}
