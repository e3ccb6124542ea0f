/*
 * JSON model of one slide in the team library. Every property is DisallowNull, so a null value
 * fails deserialization while a missing key does not. SourceId has to parse as a Guid, because
 * TeamSlidesImporter.ShouldImport parses it with Guid.Parse.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Newtonsoft.Json;

namespace ElbeLia.TeamSlides
{
    internal sealed class TeamSlide : ITeamSlide
    {
        [JsonProperty(Required = Required.DisallowNull)] public string Id
        {
            get; 
            set;
        }
            
        [JsonProperty(Required = Required.DisallowNull)]
        public string SourceId
        {
            get; 
            set;
        }

        [JsonProperty(Required = Required.DisallowNull)]
        public string Name
        {
            get; 
            set;
        }

        [JsonProperty(Required = Required.DisallowNull)]
        public string SearchText
        {
            get; 
            set;
        }
    }
}
