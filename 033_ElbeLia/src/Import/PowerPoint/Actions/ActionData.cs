/*
 * Holds a trigger action with its subtype and an optional Guid, compared by value as a record.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.Slides;
using Action = Zaldaren.Design.Triggers.Action;
using System;

namespace ElbeLia.Import.PowerPoint.Actions;

/// <summary>
/// Action here means the aliased trigger type, not System.Action.
/// </summary>
internal record ActionData(Action Action, ActionSubType ActionSubType, Guid? Guid);
