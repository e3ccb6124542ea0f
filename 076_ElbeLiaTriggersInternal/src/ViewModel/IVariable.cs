/*
 * Read-only view of a trigger variable: its identity, name, kind, data types and the underlying
 * legacy Variable object.
 */
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel {
	internal interface IVariable {
		Guid Guid { get; }
		string Name { get; }
		VariableType VariableType { get; }
		bool IsResults { get; }
		VariableDataType VariableDataType { get; }
		Variable LegacyVariable { get; }
	}
}
