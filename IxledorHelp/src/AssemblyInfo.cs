using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("IxledorTests")]
