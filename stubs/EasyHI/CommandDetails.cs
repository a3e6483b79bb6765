// Stand-in for EasyHI's description of one command of the command file.
namespace EasyHI
{
    public class CommandDetails
    {
        public CommandDetails(string friendlyName)
        {
            FriendlyName = friendlyName;
        }

        public string FriendlyName { get; }
    }
}
