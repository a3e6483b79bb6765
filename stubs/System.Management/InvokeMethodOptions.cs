// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    public class InvokeMethodOptions
    {
    }
}
