/*
 * Implements IOsStateManager by forwarding every call unchanged to the same interface on the
 * remote system. One PETSServicesClient, built in the constructor from the system entity, serves
 * all calls. Methods that return nothing simply invoke the proxy inside Using. The one query
 * method copies the proxy's answer out of the callback and returns false if it was never set.
 * UseWireless is stored, but none of the methods shown here read it.
 */
using ConfigCore;
using ConfigCore.DataStructure.Entiteis;
using Utils;

namespace RemoteUtils
{
    public class RemotePowerManagment : IOsStateManager
    {
        private PETSServicesClient client;
        public SystemEntity System { get; set; }
        public bool UseWireless { get; set; }
        /// <summary>
        /// Defaults the wireless-address option to false.
        /// </summary>
        public RemotePowerManagment(SystemEntity systemEntity):
            this(systemEntity, false)
        {
        }
        public RemotePowerManagment(SystemEntity systemEntity, bool useWirelessAddress)
        {
            System = systemEntity;
            UseWireless = useWirelessAddress;
            client = new PETSServicesClient(System);
        }

        public void S3()
        {
            client.Using<IOsStateManager>(proxy => 
            {
                proxy.S3();
            });
        }
        public void S4()
        {
            client.Using<IOsStateManager>(proxy =>
            {
                proxy.S4();
            });
        }
        public void S5()
        {
            client.Using<IOsStateManager>(proxy =>
            {
                proxy.S5();
            });
        }
        public void Reset()
        {
            client.Using<IOsStateManager>(proxy =>
            {
                proxy.Reset();
            });
        }
        /// <summary>
        /// The state number is passed through as-is; its meaning is decided on the remote side.
        /// </summary>
        public void SwitchState(int stateX)
        {
            client.Using<IOsStateManager>(proxy =>
            {
                proxy.SwitchState(stateX);
            });
        }

        public void setHostWakeOnLan(bool enable)
        {
            client.Using<IOsStateManager>(proxy =>
            {
                proxy.setHostWakeOnLan(enable);
            });
        }

        public bool isSetWakeOnLanSucceed()
        {
            // Stays false unless the proxy callback assigns a result.
            bool res = false;
            client.Using<IOsStateManager>(proxy =>
            {
                res = proxy.isSetWakeOnLanSucceed();
            });
            return res;
        }
    }
}
