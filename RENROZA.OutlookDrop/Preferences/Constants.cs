namespace RENROZA.OutlookDrop.Preferences
{
	/// <summary>
	/// Registry value names read by Prefs.LoadFromRegistry. The Preferences dialog writes its
	/// check boxes under their Tags (hidden strings), which are not these names.
	/// </summary>
	internal static class Constants
	{
		internal static readonly string chkNotification = "chkNotification";
		internal static readonly string checkAllEmail = "checkAllEmail";
		internal static readonly string addAsCompany = "addAsCompany";
		internal static readonly string addAsContact = "addAsContact";
		internal static readonly string replaceEmailAddress = "replaceEmailAddress";

		/// <summary>
		/// Returned when a value is missing; it does not parse as a bool, so the setting reads false.
		/// </summary>
		internal static readonly string RegistryRoot = "Contact";
	}
}
