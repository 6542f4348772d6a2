namespace RENROZA.OutlookDrop.SQL
{
	public class SQLStrings
	{
		internal static string SqlStringFour;
		internal static string SqlStringFive;
		internal static string SqlStringSix;

		internal static string SqlStringOne;
		internal static string SqlStringTwo;
		internal static string SqlStringThree;

		internal static string formStats;
		
		static SQLStrings()
		{
			// The same template CreateConnection formats.
			SqlStringOne = "Server={0};Database={1};User Id={2}; Password={3};MultipleActiveResultSets=True";
			SqlStringTwo = "Server=localhost;Database=RENROZA_Tracking;User Id=sa; Password=<password>;";
			SqlStringThree = "Data Source=192.168.159.56;Initial Catalog=BPO10RS;User Id=sa;Password=<password>;";
			
			SqlStringFour = "SELECT  email_address FROM contact WHERE contact_id='{0}'";
			// A condition fragment, not a complete statement.
			SqlStringFive = "RIGHT(LEFT(email_people_id,9),6) IS NOT NULL";
			SqlStringSix = "";

			// The dashboard's rows of one group of the OutlookDrop entity: {0} the group (an EntityType
			// name), {1} "Residence" or "Insurance", {2}..{9} the bracketed columns of uid,
			// carrierExists, fromEmail, builderName, receivedFrom, clientName, lastReceived and
			// closingID. RowID is the record's ID (a uniqueidentifier).
			formStats = "SELECT [ID] AS RowID, '{1}' AS InsuranceOrResidence, [IsNew], [WebObjectID], {2} AS uid, {3} AS carrierExists, {4} AS fromEmail, {5} AS builderName, {6} AS receivedFrom, {7} AS clientName, {8} AS lastReceived, {9} AS closingID FROM [OutlookDrop] WHERE [EntityType] = '{0}'";
		}
	}
}
