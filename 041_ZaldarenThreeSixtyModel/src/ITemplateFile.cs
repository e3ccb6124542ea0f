/*
 * A template file exposed by its path and released through Dispose.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ITemplateFile : IDisposable
    {
        string Path { get; }
    }
}
