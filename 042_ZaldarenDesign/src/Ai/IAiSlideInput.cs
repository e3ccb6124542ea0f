/*
 * Slide-level AI input: its own sub-inputs plus nested sub-input providers, the slide's input
 * type, and slide and scene GUIDs.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Ai;

public interface IAiSlideInput : IAiSubInputProvider
{
    IEnumerable<IAiSubInputProvider> AiSubInputProviders { get; }
    AiSlideInputType AiSlideInputType { get; }
    Guid AiSlideId { get; }
    Guid AiSceneId { get; }
}
