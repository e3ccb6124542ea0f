/*
 * One package relationship: its id, type, target mode and target URI, all held as internal fields.
 */
using Zaldaren.Package;
using System;

namespace Zaldaren.Document
{
    internal struct RelationshipProperty
    {
        internal string Id;
        internal string RelationshipType;
        internal TargetMode TargetMode;
        internal Uri TargetUri;
    }
}
