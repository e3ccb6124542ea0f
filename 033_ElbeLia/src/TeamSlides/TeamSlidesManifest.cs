using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Newtonsoft.Json;

namespace ElbeLia.TeamSlides
{
    /// <summary>
    /// The team folders and projects that the desktop service's team slides synchronization
    /// returns. A manifest with only its version tells the caller that the one it holds is current.
    /// The changes below keep the local copy in step with what the browser changed on the service.
    /// </summary>
    internal sealed class TeamSlidesManifest : ITeamSlidesManifest
    {
        [JsonProperty(Required = Required.Always)]
        public string Version { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public List<TeamFolder> Folders { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public List<TeamTemplate> Templates { get; set; }

        /// <summary>
        /// Whether the service sent the folders and projects, not only the version.
        /// </summary>
        [JsonIgnore]
        public bool HasContent => Folders is not null && Templates is not null;

        IEnumerable<ITeamFolder> ITeamSlidesManifest.Folders => Folders ?? Enumerable.Empty<TeamFolder>();

        IEnumerable<ITeamTemplate> ITeamSlidesManifest.Templates => Templates ?? Enumerable.Empty<TeamTemplate>();

        public void RemoveTemplate(string id) => Templates?.RemoveAll(template => template.Id.Equals(id, StringComparison.Ordinal));

        /// <summary>
        /// The projects of a removed folder are then in no folder.
        /// </summary>
        public void RemoveFolder(string id)
        {
            Folders?.RemoveAll(folder => folder.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
            foreach (var template in Templates?.Where(template => id.Equals(template.FolderId, StringComparison.OrdinalIgnoreCase)) ?? Enumerable.Empty<TeamTemplate>())
            {
                template.FolderId = null;
            }
        }

        public void CreateFolder(string id, string name) => (Folders ??= []).Add(new TeamFolder { Id = id, Name = name });

        public void RenameFolder(string id, string newName)
        {
            var folder = Folders?.FirstOrDefault(folder => folder.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
            if (folder is not null)
            {
                folder.Name = newName;
            }
        }

        public void RenameTemplate(string id, string newName)
        {
            var template = FindTemplate(id);
            if (template is not null)
            {
                template.Name = newName;
            }
        }

        public void MoveTemplate(string id, string folderId)
        {
            var template = FindTemplate(id);
            if (template is not null)
            {
                template.FolderId = folderId;
            }
        }

        private TeamTemplate FindTemplate(string id) => Templates?.FirstOrDefault(template => template.Id.Equals(id, StringComparison.Ordinal));
    }
}
