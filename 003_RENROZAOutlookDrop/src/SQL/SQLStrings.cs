namespace RENROZA.OutlookDrop.SQL {
	using System.Windows.Forms;
	using RENROZA.OutlookDrop.Common.Utils;

	public class SQLStrings {
		
		internal static string SqlTextOne;		// = null
		
		internal static string SqlTextTwo;		// = null
		
		internal static string SqlTextThree;		// = null
		
		internal static string SqlTextFour;		// = null
		
		internal static string SqlTextFive;		// = null
		
		internal static string SqlTextSix;		// = null
		
		/// <summary>
		/// Each text calls a stored procedure with no parameters, and is run as is.
		/// </summary>
		static SQLStrings() {
			SqlTextFour = "EXEC dbo.spOLDropGetEntityImportance";
			SqlTextFive = "EXEC dbo.spOLDropGetEntitySubProfileHistory";
			SqlTextSix = "EXEC dbo.spOLDropAddContactToSharedAddressBook";
			SqlTextOne = "EXEC dbo.spOLDropGetBlacklistedUserName";
			SqlTextTwo = "EXEC dbo.spOLDropGetPrefix";
			SqlTextThree = "EXEC dbo.spOLDropGetModifier";
		}
	}
}
