// Part of the stand-in for the native licensing client: only the tests may record an order line.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]
