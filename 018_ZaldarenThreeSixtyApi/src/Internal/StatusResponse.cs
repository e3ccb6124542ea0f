/*
 * Deserializes a service status tree, in which each entry has a name, a status and child
 * components, and reduces its status to Up or Down.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System;
    using System.Collections.Generic;

    using Zaldaren.ThreeSixty.Model;

    using Newtonsoft.Json;

    internal sealed class StatusResponse
    {

        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; private set; }

        /// <summary>
        /// Components are StatusResponse entries themselves, so the tree can nest to any depth.
        /// </summary>
        [JsonProperty("components", Required = Required.Always)]
        public IEnumerable<StatusResponse> Components { get; private set; }

        public ConnectionStatus ConnectionStatus
        {
            get
            {
                // Only MajorOutage and UnderMaintenance count as Down. Degraded, partial,
                // operational and unknown statuses all count as Up.
                switch (StatusValue)
                {
                    case Status.MajorOutage:
                    case Status.UnderMaintenance:
                        return ConnectionStatus.Down;
                    case Status.Unknown:
                    case Status.DegradedPerformance:
                    case Status.PartialOutage:
                    case Status.Operational:
                        return ConnectionStatus.Up;
                    default:
                        // An enum value outside the listed cases throws when this property is
                        // read, not during deserialization.
                        throw new ArgumentException("StatusValue");
                }
            }
        }

        /// <summary>
        /// The JsonProperty attribute lets Newtonsoft.Json set this internal property even though
        /// it is not public.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        internal Status StatusValue { get; set; }
    }
}
