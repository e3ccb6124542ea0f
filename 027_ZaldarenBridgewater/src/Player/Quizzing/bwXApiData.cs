/*
 * Settings for sending statements to an xAPI learning record store: an endpoint, credentials, an
 * activity id and two flags.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{

	public sealed class bwXApiData : bwInfiniteLifetimeMarshalByRefObject
	{
		public string Endpoint { get; set; }
		
		[JsonProperty(PropertyName = "param1")]
		public string Username { get; set; }
		
		[JsonProperty(PropertyName = "param2")]
		public string Password { get; set; }
		
		public string ActivityId { get; set; }
		public bool ManualConfiguration { get; set; }
		public bool LrsEnabled { get; set; }
	}
}
