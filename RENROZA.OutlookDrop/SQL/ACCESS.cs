using System;
using System.Data;
using System.Data.SqlClient;

using RENROZA.OutlookDrop.Common;

namespace RENROZA.OutlookDrop.SQL
{
	/// <summary>
	/// Runs a query on the helper's SQL connection and returns its rows. It never throws: a failure
	/// gives Success false and the error text in Message.
	/// </summary>
	public static class ACCESS
	{
		public static DataReturn go(ACTPluginHelper helper, string sql)
		{
			DataReturn result = new DataReturn();
			try
			{
				SqlConnection connection = helper.SQLFunctions.Connection;
				// Opens only when closed, as ExecuteCommand does, and leaves it open for later calls.
				if (connection.State == ConnectionState.Closed)
				{
					connection.Open();
				}
				SqlCommand cmd = connection.CreateCommand();
				cmd.CommandTimeout = 3600;
				cmd.CommandText = sql;
				DataTable table = new DataTable();
				new SqlDataAdapter(cmd).Fill(table);
				result.Table = table;
				result.Success = true;
			}
			catch (Exception e)
			{
				result.Success = false;
				result.Message = e.Message;
			}
			return result;
		}
	}
}
