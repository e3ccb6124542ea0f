/*
 * Lists the category filters for shared voices. Each ApiString holds a whole query fragment, such
 * as category=professional, and Generated is marked obsolete.
 */
using Zaldaren.Configuration;
using System;

namespace Zaldaren.ThreeSixty.Model;

public enum SharedVoiceCategory
{
    [ApiString("")]
    All,

    [ApiString("category=professional")]
    Professional,

    [Obsolete("ElevenLabs is phasing out generated voices from the Voice Library.")]
    [ApiString("category=generated")]
    Generated,

    [ApiString("category=high_quality")]
    HighQuality,
}
