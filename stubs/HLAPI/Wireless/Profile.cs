// Stand-in for the AMT High Level API (HLAPI): one wireless profile of the AMT.
namespace HLAPI.Wireless
{
    public class Profile
    {
        public string ProfileName { get; set; }
    }
}
