// Stand-in for JhiSharp's JhiSession (Intel DAL host interface): an open session to an installed applet.
namespace Intel.Dal
{
    public class JhiSession
    {
        internal JhiSession(string appId)
        {
            AppId = appId;
        }

        internal string AppId { get; }
    }
}
