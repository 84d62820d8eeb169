using System.Runtime.CompilerServices;

// The tests reach internal classes (e.g. the view model of 011's diagnostics window).
[assembly: InternalsVisibleTo("ElsterTests")]
