/*
 * Event arguments carrying one integer, which is set in the constructor and read through Data.
 */
using System;

namespace Intel.PeTS.TDK
{
    public class MyEventArgs : EventArgs
    {
        private int m_Data;

        public MyEventArgs(int _myData)
        {
            m_Data = _myData;
        }
        public int Data
        {
            get
            {
                return m_Data;
            }
        }
    }
}
