/*
 * Wraps an endpoint action string as its own type, passing the value unchanged to NewType.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api
{
    public sealed class EndpointAction : Types.NewType<EndpointAction, string>
    {
        public EndpointAction(string value) : base(value)
        {
        }
    }
}
