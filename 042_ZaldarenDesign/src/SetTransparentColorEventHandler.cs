/*
 * Handler signature for set-transparent-color events, with sender and event args.
 */
namespace Zaldaren.Design;

public delegate void SetTransparentColorEventHandler(object sender, SetTransparentColorEventArgs e);
