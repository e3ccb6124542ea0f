/*
 * Describes an equatable voice that implements IXElementCreator; RunningEngine is init-only, so it
 * is fixed at creation, while RecordedEngine stays settable afterwards.
 */
using System;

namespace Zaldaren.Design.TextToSpeech;

public interface IVoice : IEquatable<IVoice>, Zaldaren.Runtime.Serialization.IXElementCreator
{
    string Id               { get; }
    string Gender           { get; }
    string LanguageCode     { get; }
    string LanguageName     { get; }
    string Name             { get; }
    string[] SupportedEngines { get; }
    string RunningEngine    { get; init; }
    string RecordedEngine   { get; set; }
}
