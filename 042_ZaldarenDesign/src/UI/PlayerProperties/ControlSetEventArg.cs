
/*
 * Declares a handler delegate that takes ControlSetEventArgs and returns nothing.
 */
namespace Zaldaren.Design.UI.PlayerProperties;

public delegate void ControlSetEventHandler(ControlSetEventArgs e);
