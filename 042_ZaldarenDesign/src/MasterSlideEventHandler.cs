/*
 * Handler signature for master slide events; IThemes.MasterSlideSelected uses it.
 */
namespace Zaldaren.Design;

public delegate void MasterSlideEventHandler(object sender, MasterSlideEventArgs e);
