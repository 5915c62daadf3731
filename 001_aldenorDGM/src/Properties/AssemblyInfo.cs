using System.Runtime.CompilerServices;

// the test project reaches the internal members of CL_melbeVik_BLOCK (BerechneVolumina, InterpoliereAttribut, ...)
[assembly: InternalsVisibleTo("Tests")]
