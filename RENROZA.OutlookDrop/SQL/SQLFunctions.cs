/*
 * Keeps one SQL Server connection for running commands. Connect only builds the connection from
 * the four values, and Connection stays null until Connect is called. ExecuteCommand opens the
 * connection on first use, runs the text as a non-query, and returns the exception's text on
 * failure or an empty string otherwise. Disconnect closes and disposes it.
 */
using System.Data;
using System.Data.SqlClient;

namespace RENROZA.OutlookDrop.SQL
{
	public class SQLFunctions
	{
		internal SqlConnection Connection;

		internal void Connect(string server, string database, string user, string password)
		{
			Connection = CreateConnection(server, database, user, password);
		}

		private SqlConnection CreateConnection(string server, string database, string user, string password)
		{
			SqlConnection result = new SqlConnection();
			result = new System.Data.SqlClient.SqlConnection(string.Format("Server={0};Database={1};User Id={2}; Password={3};MultipleActiveResultSets=True", server, database, user, password));

			return result;
		}

		internal void Disconnect()
		{
			Connection.Close();
			Connection.Dispose();
		}

		internal string ExecuteCommand(string sql)
		{
			SqlCommand cmd = Connection.CreateCommand();
			// 3600 seconds, one hour per command.
			cmd.CommandTimeout = 3600;
			cmd.CommandText = sql;
			if (Connection.State == ConnectionState.Closed)
			{
				try
				{
					Connection.Open();
				}
				catch (SqlException e)
				{
					return e.ToString();
				}
				catch (System.Exception e)
				{
					return e.ToString();
				}
			}
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (System.Exception e)
			{
				return e.ToString();
			}

			return "";
		}
	}
}
