/*
 * A tool description that adds a communication port, which starts at 0. Its AppName defaults to
 * "Agent" because the base class removes "Tool" from the type name.
 */
using System;

namespace ConfigCore.DataStructure.ToolsData
{
    [Serializable]
    public class AgentTool : AppToolData
    {
        #region Members
        private int _communicationPort;
        #endregion

        #region Get/Set
        public int CommunicationPort
        {
            get { return _communicationPort; }
            set { _communicationPort = value; }
        }
        #endregion
       
    }
}
