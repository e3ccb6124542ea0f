namespace Zaldaren.Collections
{
    public delegate void SynchronizedCollectionEventHandler(object sender, SynchronizedCollectionEventArgs e);
}
