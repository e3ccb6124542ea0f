/*
 * Flags of speech mark kinds with power-of-two values, so Sentence | Word combines to 9.
 */
using Zaldaren.Globalization;
using System;

namespace Zaldaren.Design.TextToSpeech;

[Flags]
public enum SpeechMarkType
{
    [StringValue("sentence")]
    Sentence = 1,
    [StringValue("ssml")]
    Ssml = 2,
    [StringValue("viseme")]
    Viseme = 4,
    [StringValue("word")]
    Word = 8
}
