using System.Runtime.CompilerServices;

// The audio editor program (040) reaches the editor's interop declarations (user32) as the part's own.
[assembly: InternalsVisibleTo("AudioEdit")]
