/*
 * Holds the fixed named-pipe URI that silent installer runs receive as their progress endpoint.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal
{
    using System;

    internal static class Endpoints
    {
        public static readonly Uri Bootstrapper = new Uri("net.pipe://localhost/54A838B114604BF8801948612E9E804D/3D48CAF2BE704B33A43D2D6A0A4910C4");
    }
}
