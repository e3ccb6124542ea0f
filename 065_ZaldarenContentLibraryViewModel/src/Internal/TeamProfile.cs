/*
 * A team member profile bound from JSON. Deserialization fails if UserId is missing, while the
 * first and last names must be present but may be null.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using Newtonsoft.Json;
    using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

    internal sealed class TeamProfile : ITeamProfile
    {
        [JsonProperty(Required = Required.Always)]
        public string UserId { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public string FirstName { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public string LastName { get; set; }
    }
}
