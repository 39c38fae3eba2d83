using System.Runtime.CompilerServices;

// The tests call the program's internal helpers (Download, Melveren) as the program does.
[assembly: InternalsVisibleTo("Tests")]
