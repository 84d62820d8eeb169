using System.Runtime.CompilerServices;

// the tests reach the components' internal classes (handlers, generators) as the components join them
[assembly: InternalsVisibleTo("ElsterTests")]
// the transmission program (stand-in) prints the protocol for the data kind and version that 012 checks
[assembly: InternalsVisibleTo("LxElster")]
