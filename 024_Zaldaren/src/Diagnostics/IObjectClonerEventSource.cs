/*
 * Cloning events that pass type names as strings: start and stop pairs bracket each clone or
 * delegate-build step, while LegacyCloneCalled and TypeMissingCopyConstructor are single events.
 */
using System;

namespace Zaldaren.Diagnostics;

public partial interface IObjectClonerEventSource : IDisposable, IEventSource
{
    void CloneStart(string type);
    void CloneStop();

    void CloneNewStart(string type);
    void CloneNewStop();

    void CloneMemberStart(string type);
    void CloneMemberStop();

    void CloneCollectionStart();
    void CloneCollectionStop();

    void LegacyCloneCalled();

    void BuildDelegateForTypeStart(string type);
    void BuildDelegateForTypeStop();

    void TypeMissingCopyConstructor(string type);

    void BuildDelegateForCollectionStart(string type);
    void BuildDelegateForCollectionStop();
}
