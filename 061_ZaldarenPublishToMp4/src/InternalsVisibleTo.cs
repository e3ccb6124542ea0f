using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Zaldaren.Tests")]
