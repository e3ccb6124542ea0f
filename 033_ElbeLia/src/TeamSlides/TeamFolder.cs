/*
 * JSON model of a team folder; DisallowNull makes Newtonsoft.Json reject a null Id or Name during
 * deserialization, though an absent key is accepted.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Newtonsoft.Json;

namespace ElbeLia.TeamSlides
{
    internal sealed class TeamFolder : ITeamFolder
    {
        [JsonProperty(Required = Required.DisallowNull)] 
        public string Id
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
    }
}
