/*
 * Signals an unrecognised nova credit status value, storing the raw text in Data under "value".
 */
using System;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    [System.Serializable]
    class UnknownNovaCreditStatusException : Exception
    {
        public UnknownNovaCreditStatusException(string value)
            : base("Unknown nova credit status value")
        {
            Data["value"] = value;
        }
    }
}
