/*
 * Holds a fixed set of ids and the local date and time after which they are disabled. Both are
 * static and read only, and both are built once when the type is first used.
 */
using System.Collections.Immutable;
using System;

namespace Zaldaren.Design.Ai.Audio
{
    public static class LegacyPremadeAiTtsVoices
    {
        /// <summary>
        /// Seconds since the Unix epoch, which CommonUtils.EpochToDateTime turns into a date.
        /// </summary>
        private const int DisabledEpoch = 1777525200;

        /// <summary>
        /// The value is converted to local time once, when the type is initialized. A later change
        /// to the machine's time zone is not reflected.
        /// </summary>
        public static readonly DateTime DisabledDateLocal = CommonUtils.EpochToDateTime(DisabledEpoch).ToLocalTime();

        /// <summary>
        /// An immutable set, so callers can test whether an id is present but cannot add or remove
        /// ids. Lookups use the default string comparer, which matches exact case only.
        /// </summary>
        public static readonly ImmutableHashSet<string> Ids = [
            "AZnzlk1XvdvUeBnXmlld",
            "VR6AewLTigWG4xSOukaG",
            "ErXwobaYiN019PkySvjV",
            "ODq5zmih8GrVes37Dizd",
            "jsCqWAovK2LkecY7zXl4",
            "ZQe5CZNOzWyzPSCn5a3c",
            "5Q0t7uMcjvnagumLfvZi",
            "29vD33N1CtxCmqQRPOHJ",
            "jBpfuIE2acCO8z3wKNLl",
            "LcfcDJNUP1GQjkzn1xUU",
            "XB0fDUnXU5powFXDhCwa",
            "zcAOhNBS3c14rBihAFp1",
            "piTKgcLEGmPE4e6mEKli",
            "Zlb1dXrM653N07WRdFW3",
            "bVMeCyTHy58xNoL34h3p",
            "flq6f7yk4E4fJM5XTYuZ",
            "yoZ06aMxZJJ28mfd3POQ",
            "ThT5KcBeYPX3keUQqHPh",
            "oWAxZDx7w5VEj9dCyTzz",
            "t0jbNlBVZ17f02VDIeMI",
            "9BWtsMINqrJLrRacOk9x",
            "TxGEqnHWrfWFTfGW9XjX",
            "zrHiDhphv9ZnVXBqCLjz",
            "pMsXgVXv3BLzUgSXRplE",
            "D38z5RcWu1voky8WS1ja",
            "MF3mGyEYCl7XYWbV9V6O",
            "CYw3kZ02Hs0563khs1Fj",
            "z9fAnlkpzviPz146aGWa",
            "g5CIjZEefAph4nQFvHAz",
            "GBv7mTt0atIp3Br8iCZE",
            "2EiwWnXFnvU5JabPnv8n",
            "21m00Tcm4TlvDq8ikWAM"
        ];
    }
}
