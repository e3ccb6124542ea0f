using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Either both Folders and Templates are set, or neither is. A version-only manifest means the
    /// client is already up to date.
    /// </summary>
    internal sealed class TeamSlidesManifest:ITeamSlidesManifest,IVersioned
    {
        /// <summary>
        /// Version must be present when deserializing, but folders and templates may be null.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string Version { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public List<TeamFolder> Folders { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public List<TeamTemplate> Templates { get; set; }

        #region ITeamSlidesManifest members

        IEnumerable<ITeamFolder> ITeamSlidesManifest.Folders => Folders;
        IEnumerable<ITeamTemplate> ITeamSlidesManifest.Templates => Templates;
        #endregion

        public TeamSlidesManifest():this(null)
        {
        }

        public TeamSlidesManifest(string combinedResultVersion):this(combinedResultVersion,null,null)
        {
        }
        public TeamSlidesManifest(
            string version,
            IEnumerable<ITeamFolder> folders,
            IEnumerable<ITeamTemplate> templates)
        {
            Version = version;
            // Cast throws if an item is an ITeamFolder other than TeamFolder; the same holds for
            // templates below.
            Folders = folders != null ? folders.Cast<TeamFolder>().ToList() : null;
            Templates = SanitizeTemplates(Folders,templates != null ? templates.Cast<TeamTemplate>().ToList() : null);
        }

        /// <summary>
        /// Changes the given templates in place, clearing any FolderId that names a folder not in
        /// the list, so no template points to a missing folder.
        /// </summary>
        static List<TeamTemplate> SanitizeTemplates(List<TeamFolder> folders,List<TeamTemplate> templates)
        {
            //if we have folders but no templates or vice versa
            if(folders == null ^ templates == null)
            {
                //just bail
                throw new System.NotSupportedException();
            }

            //don't proceed, bail immediately (folders == null means that templates are null as well)
            if(folders == null)
            {
                // A version-only manifest: both lists stay null.
                return null;
            }


            //we cheat and build a list of templates that do have a folder id and those are presumably
            //correct values (since we specifically populate the collection to contain only the templates witha FolderId). 
            //Then for each of those templates, loop again to verify the id exists in the collection otherwise set the item to null
            //We don't blow up here because done correctly we could expect this 
            foreach(TeamTemplate teamTemplate in templates.Where(teamTemplate => teamTemplate.FolderId != null))
            {
                // Folder IDs here are matched ignoring case, while TeamSlides matches template and
                // slide IDs by exact ordinal case.
                if(!folders.Any(teamFolder => teamFolder.Id.Equals(teamTemplate.FolderId, System.StringComparison.OrdinalIgnoreCase)))
                {
                    teamTemplate.FolderId = null;
                }
            }
            return templates;
        }
    }

	/// <summary>
	/// Required.Always fields make deserialization fail if they are missing. FolderId may be null,
	/// meaning the template is not in any folder.
	/// </summary>
	internal sealed class TeamTemplate:PackageMeta,ITeamTemplate
	{
		[JsonProperty(Required = Required.Always)]
		public string SourceId { get; set; }

		[JsonProperty(Required = Required.Always)]
		public string UserId { get; set; }

		[JsonProperty(Required = Required.AllowNull)]
		public string FolderId { get; set; }

		[JsonProperty(Required = Required.Always)]
		public string Description { get; set; }

		[JsonProperty(Required = Required.Always)]
		public int Width { get; set; }

		[JsonProperty(Required = Required.Always)]
		public int Height { get; set; }

		[JsonProperty(Required = Required.Always)]
		public Package Thumbnail { get; set; }

		[JsonProperty(Required = Required.Always)]
		public List<TeamSlide> Slides { get; set; }

		[JsonProperty(Required = Required.Always)]
		public bool Archived { get; set; }

		#region ITeamTemplate members

		IApiAsset ITeamTemplate.Thumbnail => Thumbnail;

		IEnumerable<ITeamSlide> ITeamTemplate.Slides => Slides;

		public ITeamProfile? UserProfile { get; set; }
		#endregion

        /// <summary>
        /// Json.NET builds instances through this constructor and passes userProfile when present;
        /// the parameterless one is for code.
        /// </summary>
        [JsonConstructor]
        public TeamTemplate(TeamProfile? userProfile)
        {
            UserProfile = userProfile;
        }

        public TeamTemplate()
        {
            
        }
	}
}
