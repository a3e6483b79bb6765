// Stand-in for JhiSharp's session flags (Intel DAL host interface): the one its callers pass.
namespace Intel.Dal
{
    public enum JHI_SESSION_FLAGS
    {
        None = 0
    }
}
