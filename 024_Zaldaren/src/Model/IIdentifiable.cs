/*
 * Exposes a single Guid as the object's identity.
 */
using System;

namespace Zaldaren.Model;

public interface IIdentifiable
{
    Guid Guid { get; }
}
