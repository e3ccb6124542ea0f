/*
 * Trigger handler that, unlike the other handlers here, receives the trigger itself instead of
 * event args.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design;

public delegate void TriggerEventHandler(object sender, ITriggerBase e);
