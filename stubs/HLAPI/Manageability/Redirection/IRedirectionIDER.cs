// Stand-in for the AMT High Level API (HLAPI): IDE redirection, a CD image of the console offered
// to the host as a drive.
namespace Intel.Manageability.Redirection
{
    public interface IRedirectionIDER : IRedirectionAdmin
    {
        void StartIDERCD(string imagePath);
        void StopIDER();
    }
}
