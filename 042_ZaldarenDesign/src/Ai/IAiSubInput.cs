/*
 * One AI sub-input: its text pieces and which kind of source supplied them.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Ai;

public interface IAiSubInput
{
    IEnumerable<string> AiSubInputText { get; }
    AiSubInputType AiSubInputType { get; }
}
