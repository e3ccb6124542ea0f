/*
 * Generic handler in which both the sender type and the argument type are type parameters, unlike
 * EventHandler's object sender.
 */
namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public delegate void GenericEventHandler<S, A>(S sender, A args);
}
