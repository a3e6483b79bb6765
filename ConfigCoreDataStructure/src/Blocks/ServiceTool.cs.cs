/*
 * Abstract base for a service's name and communication port, which stay null and zero until set.
 */
namespace ConfigCore.DataStructure.Blocks
{
    public abstract class ServiceToolData
    {
        #region Properties
        public string ServiceName                     { get; set; }
        public int    CommunicationPort               { get; set; }
        #endregion

        protected ServiceToolData()
        {
            
        }

    }
}
