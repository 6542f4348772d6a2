/*
 * Holds the command texts that run the Outlook-drop stored procedures, kept as static fields.
 */
namespace RENROZA.OutlookDrop.SQL {
	using System.Windows.Forms;
	using RENROZA.OutlookDrop.Common.Utils;

	public class SQLStrings {
		
		internal static string GetBlacklistedUserNameSql;
		
		internal static string GetPrefixSql;
		
		internal static string GetModifierSql;
		
		internal static string GetEntityImportanceSql;
		
		internal static string GetEntitySubProfileHistorySql;
		
		internal static string AddContactToSharedAddressBookSql;
		
		/// <summary>
		/// Runs once before first use of the class, so every field is set before any caller reads
		/// it.
		/// </summary>
		static SQLStrings() {
			GetEntityImportanceSql = "EXEC dbo.spOLDropGetEntityImportance";
			GetEntitySubProfileHistorySql = "EXEC dbo.spOLDropGetEntitySubProfileHistory";
			AddContactToSharedAddressBookSql = "EXEC dbo.spOLDropAddContactToSharedAddressBook";
			GetBlacklistedUserNameSql = "EXEC dbo.spOLDropGetBlacklistedUserName";
			GetPrefixSql = "EXEC dbo.spOLDropGetPrefix";
			GetModifierSql = "EXEC dbo.spOLDropGetModifier";
		}
	}
}
