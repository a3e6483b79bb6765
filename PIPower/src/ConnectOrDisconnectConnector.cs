using Intel.PeTS.TDK;
using TDK = Intel.PeTS.TDK;
using PetsPowerDataStructure;
using Utils.ResultsLog;
using System.ServiceProcess;
using Power;
using APSCommon.General;

namespace PIPower
{
    #region ConnectorConnection

    /// <summary>
    ///   <para>This test block performs connection or disconnection of specific connector</para>
    /// </summary>
    /// <description>
    ///    <para>This test block performs connection or disconnection of specific connector
    ///    </para> 
    /// </description>
    [TDK.TestBlock(Name = "ConnectOrDisconnectConnector",
        Description = "Connect Or Disconnect Specific Connector")]
    class ConnectOrDisconnectConnector : StoppableTB, ITestBlock
    {


        #region Constructors

        /// <summary>
        /// Class Constructor
        /// </summary>
        public ConnectOrDisconnectConnector()
        {
        }

        #endregion


        #region ITestBlock Members

        /// <summary>
        /// Is Connect the connector.
        /// </summary>        
        public bool ConnectConnector { get; set; }

        /// <summary>
        /// Connector Name.
        /// </summary>
        public APSConnector ConnectorName { get; set; }

        /// <summary>
        /// Reuired on ITestBlock
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            // IsConnectorSet is read after the command, and pass means its value equals the
            // requested direction. For a disconnect, the expected reading is false.
            bool wasOk = false;

            //Connect or disconnect the connector
            if(ConnectConnector)
                PetsPowerProvider.CurrentProvider.ConnectConnector(ConnectorName);
            else
                PetsPowerProvider.CurrentProvider.DisconnectConnector(ConnectorName);

            wasOk = PetsPowerProvider.CurrentProvider.IsConnectorSet(ConnectorName);

            // The same comparison decides both the logged verdict and the return value, so the two
            // cannot disagree.
            logger.LogActionAndResult((ConnectConnector ? "Connect Connector " : "Disconnect Connector ") + ConnectorName.ToString(),
                wasOk== ConnectConnector ? "Operation passed successfully" : "Operation failed");       
        

            return wasOk == ConnectConnector;
        }

        #endregion
    }
    #endregion
}
