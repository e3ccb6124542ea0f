using System.Runtime.CompilerServices;

// The Watchdog client's process runner and channel are internal seams; the tests drive the client
// through them.
[assembly: InternalsVisibleTo("Zaldaren.Tests")]
