// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
namespace System.Management
{
    public enum ManagementStatus
    {
        NoError = 0,
        Failed = -2147217407,
        NotFound = -2147217406,
        InvalidParameter = -2147217400,
        InvalidClass = -2147217392,
        InvalidNamespace = -2147217394,
        InvalidQuery = -2147217385,
        InvalidMethod = -2147217363,
        NotSupported = -2147217396,
    }
}
