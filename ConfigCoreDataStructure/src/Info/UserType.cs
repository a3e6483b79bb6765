namespace ConfigCore.DataStructure.Info
{
	/// <summary>
	/// List the user types in the system
	/// </summary>
    public enum UserType
    {
		/// <summary>
		/// Admin user
		/// </summary>
        ADMIN = 0,
		/// <summary>
		/// Auditor user
		/// </summary>
        AUDITOR,
		/// <summary>
		/// UNS user
		/// </summary>
		UNS,
		/// <summary>
		/// EAC user
		/// </summary>
		EAC,
		/// <summary>
		/// WOX user
		/// </summary>
		WOX,
		/// <summary>
		/// 3PDS user
		/// </summary>
		USER_3_PDS,
		/// <summary>
		/// One time session user
		/// </summary>
		ONE_TIME_SESSION,
		/// <summary>
		/// Contract user
		/// </summary>
		CONTRACT,
		/// <summary>
		/// Invalid user
		/// </summary>
		INVALID,
		/// <summary>
		/// Other user
		/// </summary>
        OTHER     
    }
}
