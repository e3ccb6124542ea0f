using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    /// <summary>
    /// Groups path providers that share one fill mode and closed state.
    /// </summary>
    internal sealed class JsonPathProviderGroup
    {
        public IEnumerable<IJsonPathProvider> JsonPathProviders { get; set; }

        /// <summary>
        /// Nullable as an indication that the clip is equal to the fill rule.
        /// </summary>
        public System.Drawing.Drawing2D.FillMode? FillMode { get; set; }

        public bool IsClosed { get; set; }
    }
}
