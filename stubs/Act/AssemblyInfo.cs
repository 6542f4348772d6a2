// Stand-in for the Act! host program: its file version. The 2011 edition reads the major file version of
// the host's framework file (registry value "actframework") and accepts Act! 13-14; this stand-in plays 14.
using System.Reflection;

[assembly: AssemblyFileVersion("14.0.0.0")]
