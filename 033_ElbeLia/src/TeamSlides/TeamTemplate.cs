using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Newtonsoft.Json;

namespace ElbeLia.TeamSlides
{
    /// <summary>
    /// A team project as the team slides manifest of the desktop service lists it: its package,
    /// its slides and the profile of the member who published it.
    /// </summary>
    internal sealed class TeamTemplate : ITeamTemplate
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public string Id { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public string Name { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public Package Package { get; set; }

        public DateTimeOffset PublishedAt { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public string SourceId { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public string UserId { get; set; }

        /// <summary>
        /// Null for a project that is in no folder.
        /// </summary>
        [JsonProperty(Required = Required.AllowNull)]
        public string FolderId { get; set; }

        public string Description { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public List<TeamSlide> Slides { get; set; }

        public bool Archived { get; set; }

        public TeamProfile UserProfile { get; set; }

        ulong ITeamTemplate.FileSizeBytes => Package.FileSize;

        Size ITeamTemplate.Size => new Size(Width, Height);

        IEnumerable<ITeamSlide> ITeamTemplate.Slides => Slides;

        /// <summary>
        /// The publisher's first and last name, as far as the profile gives them.
        /// </summary>
        string ITeamTemplate.AuthorName => UserProfile is null ? string.Empty : $"{UserProfile.FirstName} {UserProfile.LastName}".Trim();
    }
}
