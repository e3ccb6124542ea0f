/*
 * Carries a list of strings per text key plus an error message per key; MessagePack serializes it
 * as a map keyed by property names.
 */
using System;
using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
[MessagePackObject(true)]
public record RemoteTranslationData(
    Dictionary<string, List<string>> Text,
    Dictionary<string, string> Errors);
