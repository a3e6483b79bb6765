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
		NONE,
		Wired = WIRED_ONLY,
		WiredLan = WIRED_ONLY,
		LanOnly = WIRED_ONLY,
		Wireless = WIRELESS_ONLY,
		WirelessOnly = WIRELESS_ONLY,
		WLAN = WIRELESS_ONLY,
		WiFi = WIRELESS_ONLY,
		Both = WIRED_AND_WIRELESS,
		BOTH = WIRED_AND_WIRELESS,
		Any = WIRED_AND_WIRELESS,
		BothDefaultWired = WIRED_AND_WIRELESS,
		BothWiredAndWireless = WIRED_AND_WIRELESS,
		WiredAndWireless = WIRED_AND_WIRELESS,
		WiFiAndWiredLan = WIRED_AND_WIRELESS,
		WLANAndWiredLan = WIRED_AND_WIRELESS,
		BothDefaultWireless = WIRED_AND_MEWIRELESS
    }
}
