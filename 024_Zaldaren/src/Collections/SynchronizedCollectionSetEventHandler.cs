namespace Zaldaren.Collections
{
    public delegate void SynchronizedCollectionSetEventHandler(object sender, SynchronizedCollectionSetEventArgs e);
}
