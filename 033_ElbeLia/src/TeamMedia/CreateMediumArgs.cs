using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// FolderId and Type have no Ignore setting, so they are always written, even when null or at
    /// the enum default.
    /// </summary>
    [Serializable]
    public class CreateMediumArgs
    {
        /// <summary>
        /// The identifier to use to uniquely identify a medium.
        /// If blank, the creator will create a random identifier.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public Guid? Id { get; set; }

        /// <summary>
        /// The display name of a medium.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// The display description of a medium.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// The alternative display text of a medium.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string AltText { get; set; }

        /// <summary>
        /// The identifier of the folder underneath which to
        /// create the new medium.
        /// </summary>
        public string FolderId { get; set; }
        public MediaType Type { get; set; }

        #region Constructors
        public CreateMediumArgs()
        {

        }
        /// <summary>
        /// Reads folder.Id straight away, so a null folder throws.
        /// </summary>
        public CreateMediumArgs(Folder folder)
        {
            this.FolderId = folder.Id;
        }

        public CreateMediumArgs(Folder folder, MediaType type)
        {
            this.FolderId = folder.Id;
            Type = type;
        }

        #endregion

        /// <summary>
        /// Description and AltText are not included.
        /// </summary>
        public override string ToString()
		{
			return $"{nameof(Id)}: {Id}, {nameof(Type)}: {Type}, {nameof(Title)}: {Title}, {nameof(FolderId)}: {FolderId}";
		}
    }
}
