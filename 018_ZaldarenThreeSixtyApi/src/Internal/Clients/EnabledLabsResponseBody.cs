/*
 * Record holding one list of flag strings, null unless it is initialised.
 */
using System.Collections.Generic;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Serilog;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    internal sealed record EnabledLabsResponseBody
    {
        public List<string> Flags { get; init; }
    }
}
