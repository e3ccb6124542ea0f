/*
 * Creates activity scopes for object cloning; each takes the Type involved, except collection
 * cloning, which takes none.
 */
using System;

namespace Zaldaren.Diagnostics;

public interface IObjectClonerActivities
{
    IActivity CloneActivity(Type type);
    IActivity CloneActivityNew(Type type);
    IActivity CloneMemberActivity(Type type);
    IActivity CloneCollectionActivity();
    IActivity BuildDelegateForTypeActivity(Type type);
    IActivity BuildDelegateForCollectionActivity(Type type);
}
