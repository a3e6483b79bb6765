using System;
using ConfigCore.DataStructure.Info;

namespace ConfigCore.DataStructure.Entiteis
{
	/// <summary>
	/// Represents the architecture parts of the system
	/// </summary>
	[Flags]
    public enum EntityRole
    {
		/// <summary>
		/// The SUT the application interact with
		/// </summary>
        SUT = 0x1,
		/// <summary>
		/// Extention console like Remote Console plugin. 
		/// </summary>
        CONSOLE = 0x2,
		/// <summary>
		/// The server part of the SUT
		/// </summary>
		SERVER = 0x4,
		/// <summary>
		/// The physical system of the SUT
		/// </summary>
	    SYSTEM_MACHINE = 0x8,
		/// <summary>
		/// The device connected to the SUT
		/// </summary>
	    DEVICE = 0x10,
		/// <summary>
		/// The computer that has the sniffer installed
		/// </summary>
		SNIFFER = 0x20,
		/// <summary>
		/// The computer that has the Client Broker installed
		/// </summary>
		CB_CLIENT = 0x40,
		/// <summary>
		/// The computer that has the Endpoint Manager installed
		/// </summary>
		EM_CLIENT = 0x80,
		/// <summary>
		/// Not used
		/// </summary>
		NONE = 0x100,
		/// <summary>
		/// The manageability engine of the SUT
		/// </summary>
		Ce = 0x200,
		/// <summary>
		/// The provisioning part of the SUT
		/// </summary>
		Provisioning = 0x400
    }
}
