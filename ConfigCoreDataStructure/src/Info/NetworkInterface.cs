namespace ConfigCore.DataStructure.Info
{
	/// <summary>
	/// Defines a single network interface kind
	/// </summary>
	public enum NetworkInterface : int
	{
		/// <summary>
		/// No interface
		/// </summary>
		NONE = 0,
		/// <summary>
		/// Wired LAN
		/// </summary>
		LAN = 1,
		/// <summary>
		/// Wireless LAN
		/// </summary>
		WLAN = 2,
		/// <summary>
		/// The interface the SKU makes the default
		/// </summary>
		Default = 3
	}
}
