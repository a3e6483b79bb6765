using System;
using System.Reflection;
using ConfigCore.DataStructure.Attributes;
using ConfigCore.DataStructure.ToolsData;

namespace ConfigCore.DataStructure.Blocks
{
    ///<summary>
    /// Application Information that resides on the system
    ///</summary>
    [Serializable]
    [MustIncludeBlocksInEntity(typeof(SystemBlock))]
    public class ApplicationToolsBlock : IBlock
    {
        /// <summary>
        /// Both messages are format or suffix text; the first takes the missing application name as
        /// {0}.
        /// </summary>
        private const string NO_APPLICATION_FOUND_ERROR_MESSAGE = "There is no Application by the name: {0} Defined in the configuration";
        private const string APPLICTION_INHERITANCE_ERROR_MESSAGE = " Application must inherit form AppToolData class";
        
        private AgentTool _agent;
        /// <summary>
        /// Port assigned to the agent when the block is created.
        /// </summary>
        private const int DEFAULT_PORT = 12000;

        /// <summary>
        /// Instantiates a new ApplicationToolsBlock.
        /// </summary>
        public ApplicationToolsBlock()
        {
            _agent = new AgentTool();
            _agent.CommunicationPort = DEFAULT_PORT;
            // Runs on every construction, so adding a public property whose type does not directly
            // derive from AppToolData makes every new block throw.
            VerifyToolImplementation();
        }

        /// <summary>
        /// verifies if all the tools derive from apptooldata
        /// </summary>
        private void VerifyToolImplementation()
        {
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                ValidateInheritance(property);
            }
        }

        /// <summary>
        /// Gets or sets Agent.
        /// </summary>
        /// <exception cref="Exception"> if the agent is null</exception>
        public AgentTool Agent
        {
            get
            {
                if (_agent == null)
                {
                    // Only reachable if the agent was set to null after construction.
                    throw new Exception(string.Format(NO_APPLICATION_FOUND_ERROR_MESSAGE, nameof(Agent)));
                }
                return _agent;
            }
            set => _agent = value;
        }

        /// <summary>
        /// validates that combonent derive from apptooldata
        /// </summary>
        /// <param name="appObj"></param>
        /// <exception cref="Exception"></exception>
        private static void ValidateInheritance(PropertyInfo appObj)
        {
            // Only the immediate base type is checked, so a tool two levels below AppToolData
            // fails.
            if (appObj.PropertyType.BaseType != typeof(AppToolData))
            {
                // The name used here is that of the reflection object, not of the property.
                throw new Exception(appObj.GetType().Name + APPLICTION_INHERITANCE_ERROR_MESSAGE);
            }
        }
    }
}
