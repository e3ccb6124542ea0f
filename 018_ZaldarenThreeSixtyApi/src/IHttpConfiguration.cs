using System;

namespace Zaldaren.ThreeSixty.Api
{
    /// <summary>
    /// Time limit for getting response headers, not the whole body.
    /// </summary>
    public interface IHttpConfiguration
    {
        /// The amount of time from making a request to receiving the server response header.
        TimeSpan? ResponseTimeout { get; }
    }
}
