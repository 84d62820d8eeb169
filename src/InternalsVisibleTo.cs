using System.Runtime.CompilerServices;

// the tests reach the components' internal classes (handlers, generators) as the components join them
[assembly: InternalsVisibleTo("ElsterTests")]
