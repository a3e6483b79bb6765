using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;
using Intel.Ipc.Interop;

namespace Intel.Ipc
{
    /// <summary>
    /// Wrapper class on the IPC.net DeviceLayer API
    /// </summary>
    public class DeviceService : IDisposable
    {
        private Service_Device _service;
        public DeviceDebugPort DeviceDebugPortInfo;
        /// <summary>
        /// Volatile so a reference published by one thread is seen by others, though GetInstance
        /// itself takes no lock.
        /// </summary>
        private static volatile DeviceService serviceInstance;

        private DeviceService(Service_Device service)
        {
            _service = service;
            // Building the service also forces the debug port singleton to query the device tree,
            // so probe errors surface from this constructor.
            DeviceDebugPortInfo = Intel.Ipc.DeviceDebugPort.Instance;
        }

        /// <summary>
        /// The service argument is used only on the first call; later calls return the existing
        /// wrapper and ignore it until Dispose clears it.
        /// </summary>
        internal static DeviceService GetInstance(Service_Device service)
        {
            if (serviceInstance == null)
            {
                // Two threads passing the null check together can each create a wrapper, and the
                // last one written is kept.
                serviceInstance = new DeviceService(service);
            }
            return serviceInstance;
        }

        /// <summary>
        /// Gets the number of target domains in the device tree. Target domains form the first layer of nodes
        /// immediately beneath root in the device tree.
        /// </summary>
        /// <returns>Number of target domains in the device tree.</returns>
        public uint GetNumTargetDomainDeviceIds()
        {
            uint numTds = 0;
            IPC_Error_Codes rc = _service.GetNumTargetDomainDeviceIds(out numTds);
            Util.CheckError(rc);
            return numTds;
        }

        /// <summary>
        /// Retrieves a list of all the target domains in the device tree. Target domains form the first
        /// layer of nodes immediately beneath root in the device tree.
        /// </summary>
        /// <returns>A list of each target domain's system-wide device id.</returns>
        public uint[] GetTargetDomainDeviceIds()
        {
            // The count is read first to size the buffer; if the tree changes between the two
            // native calls the sizes can disagree.
            uint numTargetDomains = GetNumTargetDomainDeviceIds();
            uint[] ids = new uint[numTargetDomains];
            IPC_Error_Codes rc = _service.GetTargetDomainDeviceIds(numTargetDomains, ids);
            Util.CheckError(rc);
            return ids;
        }

        /// <summary>
        /// Retrieves the number of descendants whose device type belongs to deviceTypes[] elements,
        /// from deviceId's descendants.
        /// </summary>
        /// <param name="targetDomainId">A device id. If the device type corresponding to deviceId is not the same as any of the
        /// types in the deviceTypes[] array, then it searches descendants of deviceId to find the device ids of all
        /// of devices whose type is one of the elements in the input types (deviceTypes[]).</param>
        /// <param name="deviceTypes">A device type.</param>
        /// <returns>Number of devices found correspinding to the device type list provided.</returns>
        public uint GetNumDeviceIdsOfTypes(uint targetDomainId, DeviceTypes[] deviceTypes)
        {
            uint deviceTypesSize = (uint)deviceTypes.Length;
            uint numDevices = 0;

            // The managed enum is cast value by value to the native one, so both enums must keep
            // the same numeric values.
            IPC_DeviceTypes[] arrayDeviceTypes = new IPC_DeviceTypes[deviceTypesSize];

            for (uint index = 0; index < deviceTypesSize; index++)
            {
                arrayDeviceTypes[index] = (IPC_DeviceTypes)deviceTypes[index];
            }

            IPC_Error_Codes rc = _service.GetNumDeviceIdsOfTypes(targetDomainId, deviceTypesSize, arrayDeviceTypes, out numDevices);
            Util.CheckError(rc);
            return numDevices;
        }

        /// <summary>
        /// Retrieves all descendant devices whose device type belongs to deviceTypes[] elements,
        /// from deviceId's descendants.
        /// </summary>
        /// <param name="targetDomainId">Device Id for search.</param>
        /// <param name="deviceTypes">Device type.</param>
        /// <returns>List of device IDs for the derived device type from the device ID.</returns>
        public uint[] GetDeviceIdsOfTypes(uint targetDomainId, DeviceTypes[] deviceTypes)
        {
            uint deviceTypesSize = (uint)deviceTypes.Length;
           
            //get the needed size of device ID array to store the device id list
            uint deviceIdsOfTypesSize = this.GetNumDeviceIdsOfTypes(targetDomainId, deviceTypes);
            uint[] deviceIdsOfTypes = new uint[deviceIdsOfTypesSize];

            IPC_DeviceTypes[] arrayDeviceTypes = new IPC_DeviceTypes[deviceTypesSize];
            for (uint index = 0; index < deviceTypesSize; index++)
            {
                arrayDeviceTypes[index] = (IPC_DeviceTypes)deviceTypes[index];
            }

            IPC_Error_Codes rc = _service.GetDeviceIdsOfTypes(targetDomainId, deviceTypesSize, arrayDeviceTypes, deviceIdsOfTypesSize, deviceIdsOfTypes);
            Util.CheckError(rc);
            return deviceIdsOfTypes;
        }

        /// <summary>
        /// Retrieves the parent of deviceId, if present. Does not modify parentId if deviceId is a root of
        /// the device tree.
        /// </summary>
        /// <param name="deviceId">A device id.</param>
        /// <returns>ParentId of the device.</returns>
        public uint GetParentIdForDevice(uint deviceId)
        {
            // Stays 0 if the native side leaves the output untouched, as it does for a root
            // device.
            uint parentId = 0;
            IPC_Error_Codes rc = _service.GetParentIdForDevice(deviceId, out parentId);
            Util.CheckError(rc);
            return parentId;
        }

        /// <summary>
        /// Retrieves the number of child devices.
        /// </summary>
        /// <param name="deviceId">A device id.</param>
        /// <returns>Number of children.</returns>
        public uint GetNumChildrenIds(uint deviceId)
        {
            uint numChildren = 0;
            IPC_Error_Codes rc = _service.GetNumChildrenIds(deviceId, out numChildren);
            Util.CheckError(rc);
            return numChildren;
        }

        /// <summary>
        /// Retrieves the children of deviceId.
        /// </summary>
        /// <param name="deviceId">A device id.</param>
        /// <returns>List of children.</returns>
        public uint[] GetChildrenIds(uint deviceId)
        {
            uint numChildren = GetNumChildrenIds(deviceId);
            uint[] childIds = new uint[numChildren];
            IPC_Error_Codes rc = _service.GetChildrenIds(deviceId, numChildren, childIds);
            Util.CheckError(rc);
            return childIds;
        }

        /// <summary>
        /// Retrieves the closest ancestor of deviceId, if present, whose type matches ancestorType.
        /// </summary>
        /// <param name="deviceId">A device id.</param>
        /// <param name="ancestorType">A device type.</param>
        /// <returns>Ancestor of the device for a given ancestor device type.</returns>
        public uint GetAncestorIdForType(uint deviceId, DeviceTypes ancestorType)
        {
            uint ancestorId = 0;
            IPC_Error_Codes rc = _service.GetAncestorIdForType(deviceId, (IPC_DeviceTypes)ancestorType, out ancestorId);
            Util.CheckError(rc);
            return ancestorId;
        }

        /// <summary>
        /// Retrieves the number of descendants whose device type matches descendantType, from deviceId's descendants.
        /// </summary>
        /// <param name="deviceId">A device id.</param>
        /// <param name="descendantType">A device type.</param>
        /// <param name="onlyEnabledDescendants">If this is true, only include enabled descendants.
        /// Otherwise, all descendants are included in list.</param>
        /// <returns>Number of descendants.</returns>
        public uint GetNumDescendantIdsForType(uint deviceId, DeviceTypes descendantType, bool onlyEnabledDescendants)
        {
            uint numDescendants = 0;
            IPC_Error_Codes rc = _service.GetNumDescendantIdsForType(deviceId, (IPC_DeviceTypes)descendantType, onlyEnabledDescendants == true ? IPC_BOOL.IPC_TRUE : IPC_BOOL.IPC_FALSE, out numDescendants);
            Util.CheckError(rc);
            return numDescendants;
        }

        /// <summary>
        /// Retrieves all descendants whose device type matches descendantType, from deviceId's descendants.
        /// </summary>
        /// <param name="deviceId">A device ID.</param>
        /// <param name="descendantType">A device type.</param>
        /// <param name="onlyEnabledDescendants">If this is true, only include enabled descendants.
        /// Otherwise, all descendants are included in list.</param>
        /// <returns>List of descendants.</returns>
        public uint[] GetDescendantIdsForType(uint deviceId, DeviceTypes descendantType, bool onlyEnabledDescendants)
        {
            // retrieve the size of the needed array
            uint numDescendants = GetNumDescendantIdsForType(deviceId, descendantType, onlyEnabledDescendants);
            // A count of zero yields an empty array, and the fetch is still made with size 0.
            uint[] descendantIds = new uint[numDescendants];

            IPC_Error_Codes rc = _service.GetDescendantIdsForType(deviceId 
                                                , (IPC_DeviceTypes)descendantType 
                                                , onlyEnabledDescendants == true ? IPC_BOOL.IPC_TRUE : IPC_BOOL.IPC_FALSE
                                                , numDescendants
                                                , descendantIds);
            Util.CheckError(rc);
            return descendantIds;
        }

        /// <summary>
        /// Get the device of given device Id.
        /// </summary>
        /// <param name="deviceId">Device Id for search.</param>
        /// <returns>Device Object of given device Id.</returns>
        public Device GetDevice(uint deviceId) 
        {
            IPC_Device device = new IPC_Device();
            // This has to be set since IPC.Net Provider does
            // signature validation and compares packed structure's
            // packing size to calculate structure hash key.
            // It is recommended to use following formula to get the correct packed structure size:
            // structure.fieldSize + Marshal.OffsetOf(typeof(structure),"lastField")

            device.structureSize = 76;

            IPC_Error_Codes rc = _service.GetDevice(deviceId, ref device);
            Util.CheckError(rc);
            // Only id, type and identifier are copied into the managed Device; other native fields
            // are dropped.
            return new Device(device.deviceId, (DeviceTypes)device.deviceType, device.identifier.value);
        }

        /// <summary>
        /// Get the device type of given device Id.
        /// </summary>
        /// <param name="deviceId">Device Id for search.</param>
        /// <returns>Device type of given device Id.</returns>
        public DeviceTypes GetDeviceType(uint deviceId) 
        {
            IPC_DeviceTypes deviceType = IPC_DeviceTypes.IPC_DeviceType_Unknown;
            IPC_Error_Codes rc = _service.GetDeviceType(deviceId, out deviceType);
            Util.CheckError(rc);
            return (DeviceTypes)deviceType;
        }

        /// <summary>
        /// Gets the name of the device Id.
        /// </summary>
        /// <param name="deviceId">Device Id for search.</param>
        /// <returns>Name of the device Id.</returns>
        public string GetIdentifierForDeviceId(uint deviceId)
        {
            IPC_Identifier identifier = new IPC_Identifier();
            IPC_Error_Codes rc = _service.GetIdentifierForDeviceId(deviceId, out identifier);
            Util.CheckError(rc);
            return identifier.value;
        }

        /// <summary>
        /// Gets the device Id for a given device name.
        /// </summary>
        /// <param name="targetDomainId">TargetDomainId for which device is search in.</param>
        /// <param name="identifier">Name of the device.</param>
        /// <returns>Device Id of the given device name.</returns>
        public uint GetDeviceIdForIdentifier(uint targetDomainId, string identifier)
        {
            uint deviceId = 0;
            IPC_Identifier iPCIdentifier = new IPC_Identifier();
            // The name is passed inside the native identifier structure, which is how the native
            // lookup expects it.
            iPCIdentifier.value = identifier;

            IPC_Error_Codes rc = _service.GetDeviceIdForIdentifier(targetDomainId, iPCIdentifier, out deviceId);
            Util.CheckError(rc);
            return deviceId;
        }

        /// <summary>
        /// Retrieves the debugport ancestor of the specific device.
        /// </summary>
        /// <param name="deviceId">Device Id for search.</param>
        /// <returns>Debug port Id of the given device.</returns>
        public uint GetDebugportIdForDevice(uint deviceId)
        {
            uint debugportId = 0;
            IPC_Error_Codes rc = _service.GetDebugportIdForDevice(deviceId, out debugportId);
            Util.CheckError(rc);
            return debugportId;
        }

        /// <summary>
        /// Gets the number of property names that are installed for this deviceId. 
        /// A property name is a named setting unique to this device.
        /// GetDevicePropertyNames() is used to retrieve these names. 
        /// GetDeviceProperty() can be used to obtain the value for a named property once they are fetched from these routines.
        /// Ex. "HardwareType" is a PropertyName whose PropertyValue indicates "ITP" or "XDP"
        /// </summary>
        /// <param name="deviceId"> A device Identifier.</param>
        /// <returns> Count of device property names.</returns>
        public uint GetNumDevicePropertyNames(uint deviceId)
        {
            uint size = 0;
            IPC_Error_Codes rc = _service.GetNumDevicePropertyNames(deviceId, out size);
            Util.CheckError(rc);
            return size;
        }

        /// <summary>
        /// Gets the names of the property names that are installed for this deviceId.
        /// A property name is a named setting unique to this device.
        /// GetDevicePropertyNames() is used to retrieve the property names themselves. 
        /// GetDeviceProperty() can be used to obtain the value for a named property once they are fetched from these routines.
        /// Ex. "HardwareType" is a PropertyName whose PropertyValue indicates "ITP" or "XDP"
        /// </summary>
        /// <param name="deviceId"> A device Identifier.</param>
        /// <returns> Array of device property names.</returns>
        public string[] GetDevicePropertyNames(uint deviceId)
        {
            uint count = GetNumDevicePropertyNames(deviceId);
            var propertyNames = new IPC_PropertyName[count];
            IPC_Error_Codes rc = _service.GetDevicePropertyNames(deviceId, count, propertyNames);
            Util.CheckError(rc);
            return propertyNames.Select(x => x.value).ToArray();
        }

        /// <summary>
        /// Gets the value of the given property.
        /// </summary>
        /// <param name="deviceId"> A device Identifier.</param>
        /// <param name="propertyName"> A device property name.</param>
        /// <returns>Value of the property.</returns>
        public string GetDeviceProperty(uint deviceId, string propertyName)
        {
            IPC_PropertyValue devicePropertyValue = new IPC_PropertyValue();
            IPC_Error_Codes rc = _service.GetDeviceProperty(deviceId, propertyName, out devicePropertyValue);
            Util.CheckError(rc);
            return devicePropertyValue.value;
        }

        /// <summary>
        /// locks a single device for exclusive use by this client. 
        /// </summary>
        /// <param name="deviceId">A device identifier.</param>
        /// <param name="timeout">Time in milliseconds that the client is willing to wait for this device to be released by its owner. 
        /// If the specified timeout is zero, this routine returns immediately.</param>
        /// <returns>Returns the time out value.</returns>
        public System.UInt64 Lock(UInt32 deviceId, UInt32 timeout)
        {
            System.UInt64 timeoutResult = 0;
            // Reports failure, including a timeout, by throwing from CheckError rather than
            // through the return value.
            IPC_Error_Codes rc = _service.Lock(deviceId, timeout, out timeoutResult);
            Util.CheckError(rc);
            return timeoutResult;
        }

        /// <summary>
        /// locks an array of devices for exclusive use by this client. 
        /// </summary>
        /// <param name="deviceId"> An array of device identifiers.</param>
        /// <param name="timeout">Time in milliseconds that the client is willing to wait for this device to be released by its owner.
        /// If the specified timeout is zero, this routine returns immediately</param>
        /// <returns>Returns the time out value.</returns>
        public System.UInt64 LockMany(uint[] deviceId, uint timeout)
        {
            System.UInt64 timeoutResult = 0;
            // The length is taken from the array, so a null array throws NullReferenceException
            // before any native call.
            IPC_Error_Codes rc = _service.LockMany(deviceId, (uint)deviceId.Length, timeout, out timeoutResult);
            Util.CheckError(rc);
            return timeoutResult;
        }

        /// <summary>
        /// unlocks all devices locked by this client. 
        /// </summary>
        /// <returns>Call Sequence</returns>
        public System.UInt64 Unlock()
        {
            System.UInt64 unLockResult = 0;
            // Releases every lock this client holds, not only one device.
            IPC_Error_Codes rc = _service.Unlock(out unLockResult);
            Util.CheckError(rc);
            return unLockResult;
        }

        /// <summary>
        /// For administrative use. Forcibly breaks a lock on a device held by any client and makes that device available for use.
        /// Caution - Before using this routine, ensure in advance that it is OK to "steal" such a lock away from the client holding it, 
        /// as the affected client will get an 'IPC_ERROR_LOCKED' error code if it subsequently attempts to interact with the device.
        /// </summary>
        /// <param name="deviceId">A device identifier of device for which lock should be removed</param>
        /// <returns>True when device lock was successfully removed, false otherwise</returns>
        public Boolean BreakLock(UInt32 deviceId)
        {
            IPC_BOOL boolResult;
            IPC_Error_Codes rc = _service.BreakLock(deviceId, out boolResult);
            Util.CheckError(rc);

            // Any value other than IPC_FALSE counts as success.
            if (boolResult == IPC_BOOL.IPC_FALSE)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// retrieves the clientId of the client that has locked this device, if any.
        /// </summary>
        /// <param name="deviceId">A device identifier.</param>
        /// <returns>The clientId that has locked this device, if any, is copied into the clientId output. 
        /// If the device is unlocked, then EMPTY_CLIENT_ID is copied.</returns>
        public String GetLockingClient(UInt32 deviceId)
        {
            // The buffer is preallocated with capacity 256 for the native side to fill.
            StringBuilder lockingClientSb = new StringBuilder(256);
            IPC_Error_Codes rc = _service.GetLockingClient(deviceId, lockingClientSb);
            Util.CheckError(rc);
            return lockingClientSb.ToString();
        }

        /// <summary>
        /// Dispose 
        /// </summary>
        public void Dispose()
        {
            // Only forgets the cached wrapper so the next GetInstance builds a new one; the native
            // service and the debug port singleton are left as they are.
            serviceInstance = null;
        }
    }
}
