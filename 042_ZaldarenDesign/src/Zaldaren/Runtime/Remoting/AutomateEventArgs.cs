/*
 * Standard sender-plus-arguments handler signature carrying AutomateEventArgs.
 */
namespace Zaldaren.Runtime.Remoting;

public delegate void AutomateEventHandler(object sender, AutomateEventArgs e);
