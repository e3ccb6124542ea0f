/*
 * Serializable data holder pairing a group identifier with its display name.
 */
namespace ElbeLia.Subscription;

using System;

[Serializable]
public class Group
{
    public string GroupId { get; set; }

    public string Name { get; set; }
}
