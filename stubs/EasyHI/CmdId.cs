// Stand-in for EasyHI's command ids: the ids come from the command file, so no member is named here.
namespace EasyHI
{
    public enum CmdId : uint
    {
    }
}
