/*
 * Event arguments with no data, passed with TestToolInitDone.
 */
using System;

namespace Intel.PeTS.TDK.Plugins
{
    public class TestToolInitEventArgs : EventArgs
    {

        public TestToolInitEventArgs()
        {

        }
    }
}
