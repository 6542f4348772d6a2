/*
 * Keeps one SQL Server connection, built by Connect, for the other methods to use. Connect must
 * run first, because until then Connection is null.
 */
namespace RENROZA.OutlookDrop.SQL {
	using System;
	using Microsoft.Win32;
	using System.Data;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using RENROZA.OutlookDrop.Common.Utils;
	
	public class SQLFunctions {
		
		internal SqlConnection Connection;		// = null
		
		internal void Connect(string dbServer, string dbName, string dbUsername, string dbPassword) {
			Connection = CreateConnection(dbServer, dbName, dbUsername, dbPassword);
		}
		
		private SqlConnection CreateConnection(string dbServer, string dbName, string dbUsername, string dbPassword) {
			// The arguments fill the placeholders by position: {0} is the server, {1} the
			// database, {2} the user and {3} the password.
			return new SqlConnection(string.Format("user id={2};password={3};Database={1};Server={0};",
					dbServer, dbName, dbUsername, dbPassword));
		}
		
		internal void ResetConnection() {
			Connection.Close();
			Connection.Open();
		}
		
		/// <summary>
		/// Closes the connection and frees it.
		/// </summary>
		internal void Disconnect() {
			Connection.Close();
			Connection.Dispose();
		}
		
		internal string RunCommand(string sql) {
			SqlCommand sqlCommand = Connection.CreateCommand();
			// CommandTimeout is measured in seconds, so a command may run for up to one hour.
			sqlCommand.CommandTimeout = 3600;
			sqlCommand.CommandText = sql;
			// The connection is opened only when it is closed, and errors come back as text
			// instead of being thrown: "" when the command ran, otherwise the exception's message.
			if (Connection.State == ConnectionState.Closed) {
				try {
					Connection.Open();
				}
				catch (SqlException exception) {
					return exception.Message;
				}
				catch (Exception exception) {
					return exception.Message;
				}
			}
			try {
				sqlCommand.ExecuteNonQuery();
			}
			catch (Exception exception) {
				return exception.Message;
			}
			return "";
		}
	}
}
