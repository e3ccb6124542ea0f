using System.Runtime.CompilerServices;

// The program (039's exe project, Program only) starts the library's bootstrapper application.
[assembly: InternalsVisibleTo("ElbeLia.Bootstrapper.Application")]
