/*
 * Exposes a read-only Guid Id for a model.
 */
using System;

namespace Zaldaren.DataModel
{
    public interface IIdentifiableModel
    {
        Guid Id { get; }
    }
}
