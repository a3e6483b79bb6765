// Stand-in for JhiSharp's JhiException (Intel DAL host interface): a failed JHI call and its code.
using System;

namespace Intel.Dal
{
    public class JhiException : Exception
    {
        public JhiException(JHI_ERROR_CODE jhiRet)
            : base("JHI call failed: " + jhiRet)
        {
            JhiRet = jhiRet;
        }

        public JHI_ERROR_CODE JhiRet { get; }
    }
}
