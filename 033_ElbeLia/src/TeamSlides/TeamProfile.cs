/*
 * JSON model of a team member's profile. With Required.Default, UserId may be absent or null.
 * AllowNull makes FirstName and LastName required keys whose values may be null.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Newtonsoft.Json;

namespace ElbeLia.TeamSlides
{
    internal sealed class TeamProfile : ITeamProfile
    {
        [JsonProperty(Required = Required.Default)]
        public string UserId
        {
            get; 
            set;
        }

        [JsonProperty(Required = Required.AllowNull)]
        public string FirstName
        {
            get; 
            set;
        }

        [JsonProperty(Required = Required.AllowNull)]
        public string LastName
        {
            get; 
            set;
        }
    }
}
