using System.Runtime.CompilerServices;

// The symbol pictures (class Bilder) are internal; the tests reach them.
[assembly: InternalsVisibleTo("Tests")]
