/*
 * Question control events; only the load pair carries data: the interaction name at start and a
 * loaded flag at stop.
 */
using System;

namespace Zaldaren.Diagnostics;

public partial interface IQuestionControlEventSource : IDisposable, IEventSource
{
    void LoadStart(string interactionName);
    void LoadStop(bool wasLoaded);

    void ShowStart();
    void ShowStop();
}
