/*
 * Carries one database result: a table, a success flag and a message. Success starts false, so
 * inError reports true until a caller sets Success.
 */
using System.Data;

namespace RENROZA.OutlookDrop.SQL
{
	public class DataReturn
	{
		internal DataTable TableValue = null;
		internal bool SuccessValue = false;
		internal string MessageValue;

		internal DataTable Table
		{
			set { TableValue = value; }
			get { return TableValue; }
		}
		internal bool Success
		{
			set { SuccessValue = value; }
			get { return SuccessValue; }
		}
		internal string Message
		{
			set { MessageValue = value; }
			get { return MessageValue; }
		}
		internal bool inError() { return !Success; }
		internal DataTable getDataSet() { return Table; }
	}
}
