// Stand-in for System.DirectoryServices.AccountManagement.ContextType (absent from Mono): the store
// a PrincipalContext reaches; only the local machine's is here.
namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine = 0
    }
}
