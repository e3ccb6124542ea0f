/*
 * Defines a block that names its editor kind, reports enabled and assigned state, and lists its
 * line actions.
 */
using System.Collections.Generic;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IEditableBlock : IStyledBlock
    {
        EditorType EditorType { get; }

        bool Enabled { get; }
        bool IsAssigned { get; }

        IEnumerable<ILineAction> Actions { get; }
    }
}
