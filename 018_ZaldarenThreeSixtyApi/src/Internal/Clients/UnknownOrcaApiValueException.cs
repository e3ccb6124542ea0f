/*
 * Signals an unrecognised orca-api value, recording both the field name and the raw value in Data
 * under "field" and "value".
 */
using System;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    [System.Serializable]
    sealed class UnknownOrcaApiValueException : Exception
    {
        public UnknownOrcaApiValueException(string field, string value)
            : base("Unknown orca-api value")
        {
            Data["field"] = field;
            Data["value"] = value;
        }
    }
}
