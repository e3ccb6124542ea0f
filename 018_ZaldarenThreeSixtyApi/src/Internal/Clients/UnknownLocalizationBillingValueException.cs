/*
 * Signals an unrecognised localization billing decision value, keeping the raw text in the
 * exception's Data under "value".
 */
using System;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    [System.Serializable]
    class UnknownLocalizationBillingValueException : Exception
    {
        public UnknownLocalizationBillingValueException(string value)
            : base("Unknown localization billing decision value")
        {
            Data["value"] = value;
        }
    }
}
