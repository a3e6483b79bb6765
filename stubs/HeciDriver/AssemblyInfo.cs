// Stand-in for the HECI/MEI driver: the tests set the firmware's state (MeFirmware.State) as a platform would have it.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]
// The AMT stand-in (stubs/HLAPI) is the same engine seen over the network: it shares its provisioning state.
[assembly: InternalsVisibleTo("HLAPI")]
