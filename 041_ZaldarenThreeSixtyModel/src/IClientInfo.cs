/*
 * Describes the running client: the product, its product and API versions, its culture and its
 * process id.
 */
using System;
using System.Globalization;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IClientInfo
    {
        Product Product { get; }
        Version ProductVersion { get; }
        Version ApiVersion { get; }
        CultureInfo CultureInfo { get; }
        int ProcessId { get; }
    }
}
