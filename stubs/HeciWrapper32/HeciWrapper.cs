// Stand-in for the native HeciWrapper32.dll, the HECI/MEI driver access library that
// Authenticate_Check requires beside it. Nothing in this program calls into it: the ME queries go
// through the PlatformDetection stand-in, so this assembly only has to be present.
namespace HeciWrapper32
{
    internal static class HeciWrapper
    {
    }
}
