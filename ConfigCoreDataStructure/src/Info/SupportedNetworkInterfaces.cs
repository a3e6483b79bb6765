namespace ConfigCore.DataStructure.Info
{
	/// <summary>
	/// Defines the network types of the SUT
	/// </summary>
    public enum SupportedNetworkInterfaces : int
	{
		/// <summary>
		/// Wired LAN only
		/// </summary>
		[FieldName("Wired Only")]
		WIRED_ONLY,
		/// <summary>
		/// Wireless LAN only
		/// </summary>
		[FieldName("Wireless Only")]
		WIRELESS_ONLY,
		/// <summary>
		/// Wired and Wireless LAN
		/// </summary>
		[FieldName("Wired and Wireless")]
		WIRED_AND_WIRELESS,
		/// <summary>
		/// Wired and Me Wireless LAN
		/// </summary>
		[FieldName("Wired and Me Wireless")]
		WIRED_AND_MEWIRELESS,
		/// <summary>
		/// No network
		/// </summary>
		NONE
    }
}
