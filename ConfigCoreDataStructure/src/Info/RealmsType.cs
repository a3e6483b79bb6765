namespace ConfigCore.DataStructure.Info
{
	/// <summary>
	/// Represents all the Realms in the system
	/// </summary>
	public enum RealmsType : uint
	{
		/// <summary>
		/// Unknow Realm
		/// </summary>
		INVALID = 0,
		/// <summary>
		/// The Realms Controller server
		/// </summary>
		RCS = 1,
		/// <summary>
		/// The Redirection Subsystem(RSS) module
		/// </summary>
		REDIR,
		/// <summary>
		/// The Admin Realm
		/// </summary>
		ADMIN,
		/// <summary>
		/// The Agent Integration Service(AIS) module
		/// </summary>
		HAI,
		/// <summary>
		/// The Local Remote Control Service(LMS) module
		/// </summary>
		RC,
		/// <summary>
		/// the Ultra Storage (UST) module
		/// </summary>
		STOR,
		/// <summary>
		/// The Event Manager Front module
		/// </summary>
		EVTMGR,
		/// <summary>
		/// The Storage Agent module
		/// </summary>
		STORA,
		/// <summary>
		/// The Agent Proxy Listener(AFL) module
		/// </summary>
		AGPL,
		/// <summary>
		/// The Agent Proxy Redirector module
		/// </summary>
		AGPR,
		/// <summary>
		/// The Client Broker module
		/// </summary>
		CB,
		/// <summary>
		/// The Network Monitoring module
		/// </summary>
		NETT,
		/// <summary>
		/// The Information Service module
		/// </summary>
		INFO,
		/// <summary>
		/// The Firmware Update module
		/// </summary>
		FWUPD,
		/// <summary>
		/// The Event Interface Table for WMI/OEM
		/// </summary>
		EIT,
		/// <summary>
		/// The client module of Endpoint manager (EPM). This module is already EOL
		/// </summary>
		LOCAPP,
		/// <summary>
		/// The Endpoint Access Control module
		/// </summary>
		EAC,
		/// <summary>
		/// The Endpoint Access Control internal module
		/// </summary>
		EACADM,
		/// <summary>
		/// The Event Log module
		/// </summary>
		EVTLOG,
		/// <summary>
		/// The Audit module
		/// </summary>
		AUDIT,
		/// <summary>
		/// The User Consent module
		/// </summary>
		UAC,
		/// <summary>
		/// Reserved
		/// </summary>
        RESERVED,
		/// <summary>
		/// The Anti Theft module
		/// </summary>
		DT,
        /// <summary>
        /// An alias with the same value as DT, so parsing or ToString of that value may give either
        /// name.
        /// </summary>
        ANTITHEFT = DT,
		/// <summary>
		/// The Wake On LAN module
		/// </summary>
		WOX
	}
}
