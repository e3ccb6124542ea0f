/*
 * Supplies AI sub-inputs as a sequence.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Ai;

public interface IAiSubInputProvider
{
    IEnumerable<IAiSubInput> AiSubInputs { get; }
}
