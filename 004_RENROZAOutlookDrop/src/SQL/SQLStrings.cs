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
		}
	}
}
