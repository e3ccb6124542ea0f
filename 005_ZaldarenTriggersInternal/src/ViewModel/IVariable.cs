/*
 * Describes a variable by Guid, name, kind, data type and visibility, and exposes the legacy
 * Variable behind it.
 */
using System;

using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IVariable
    {
        Guid Guid { get; }

        string Name { get; }

        VariableType VariableType { get; }

        bool IsVisible { get; }

        VariableDataType VariableDataType { get; }

        Variable LegacyVariable { get; }
    }
}
