/*
 * Wraps one shared SQLite connection, opened by setConnection, behind a lazily created singleton.
 * Each execute and select method builds a command on that connection, binds named parameters,
 * prints the query with its values filled in through debugQuery, and runs it. Query errors are not
 * thrown. They are printed to standard error by debugError and turned into a return value of
 * false, null or -1, depending on the method. The blob helpers read and write byte arrays through
 * the same connection, and isItemExists is built on executeScalar.
 */
#nullable enable
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;

namespace DomainsServers.Services
{
	public class SqliteDb
	{
		private string strDbName = "";
		private static SqliteDb? _sqliteDb = null;
		/// <summary>
		/// Null until setConnection runs. closeConnection sets it back to null.
		/// </summary>
		private SqliteConnection? sqlConnection = null;
		private String strError = "";

		public string Error
		{
			get
			{
				return strError;
			}
		}
		/// <summary>
		/// Created on first access and shared by every caller, so all queries go through the one
		/// connection it holds.
		/// </summary>
		public static SqliteDb sqlite
		{
			get
			{
				if (_sqliteDb == null)
				{
					_sqliteDb = new SqliteDb();
				}
				return _sqliteDb;
			}
		}

		/// <summary>
		/// Changes the process current directory to the database folder, then opens the connection
		/// at once. Exceptions from opening reach the caller, and connectToDb catches them.
		/// </summary>
		public void setConnection(string dbName)
		{
			strDbName = dbName;

			Directory.SetCurrentDirectory(Path.GetDirectoryName(strDbName) ?? "");
			sqlConnection = new SqliteConnection("Data Source=" + strDbName + ";");
			sqlConnection.Open();
		}
		/// <summary>
		/// Close alone returns the connection to the pool, which keeps the file open. ClearAllPools
		/// and the forced collection let the file handle be released.
		/// </summary>
		public void closeConnection()
		{
			sqlConnection?.Close();
			sqlConnection?.Dispose();
			sqlConnection = null;

			SqliteConnection.ClearAllPools();
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		/// <summary>
		/// Executes the SQL string.
		/// </summary>
		/// <param name="sqlStr">The SQL string.</param>
		public bool executeSqlString(string sqlStr)
		{
			// Runs the text as given, with no parameters. A failure is logged and returns false.
			try
			{
				if (sqlConnection != null)
				{
					using (SqliteCommand cmd = sqlConnection.CreateCommand())
					{
						cmd.CommandText = sqlStr;
						debugQuery(cmd);
						cmd.ExecuteNonQuery();
					}
				}
			}
			catch (Exception ex)
			{
				debugError(ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Parameters are bound as strings. A NameValueCollection key added twice gives its values
		/// joined with commas, bound as one value.
		/// </summary>
		public bool executeSqlWithParams(string sqlStr, NameValueCollection sqlParams)
		{
			try
			{
				if (sqlConnection != null)
				{
					using (SqliteCommand cmd = sqlConnection.CreateCommand())
					{
						cmd.CommandText = sqlStr;
						foreach (string key in sqlParams.AllKeys)
						{
							cmd.Parameters.AddWithValue(key, sqlParams[key]);
						}

						debugQuery(cmd);
						cmd.ExecuteNonQuery();
					}
				}
			}
			catch (Exception ex)
			{
				debugError(ex.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns an empty table when no rows match. It returns null when there is no connection
		/// or the query fails, so callers must tell the two cases apart.
		/// </summary>
		public DataTable? executeSqlSelect(string sqlStr, NameValueCollection? sqlParams = null)
		{
			try
			{
				if (sqlConnection != null)
				{
					DataTable ret = new DataTable();
					using (SqliteCommand cmd = sqlConnection.CreateCommand())
					{
						cmd.CommandText = sqlStr;
						if (sqlParams != null)
						{
							foreach (string key in sqlParams.AllKeys)
							{
								cmd.Parameters.AddWithValue(key, sqlParams[key]);
							}
						}

						debugQuery(cmd);

						// DataTable.Load reads the whole result set before the reader is disposed.
						using (SqliteDataReader rd = (SqliteDataReader)cmd.ExecuteReader())
						{
							ret.Load(rd);
						}
					}
					return ret;
				}
			}
			catch (Exception ex)
			{
				debugError(ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns -1 on failure or when there is no connection. A NULL scalar becomes a null
		/// string, which Convert.ToInt32 maps to 0. A COUNT of 3 comes back as "3" and is returned
		/// as 3.
		/// </summary>
		public int executeScalar(string sqlStr, NameValueCollection sqlParams)
		{
			try
			{
				if (sqlConnection != null)
				{
					using (SqliteCommand cmd = sqlConnection.CreateCommand())
					{
						cmd.CommandText = sqlStr;
						foreach (string key in sqlParams.AllKeys)
						{
							cmd.Parameters.AddWithValue(key, sqlParams[key]);
						}

						debugQuery(cmd);

						return Convert.ToInt32(cmd?.ExecuteScalar()?.ToString());
					}
				}
			}
			catch (Exception ex)
			{
				debugError(ex.Message);
			}
			return -1;
		}

		/// <summary>
		/// Joins the first-column blob of every row into one array, in row order. NULL rows add
		/// nothing, and no rows gives an empty array. On failure it returns null, and the SQL is
		/// appended to the logged message.
		/// </summary>
		public byte[]? selectBlobWithReader(string sqlStr, NameValueCollection sqlParams)
		{
			try
			{
				byte[] ret = new byte[0];
				using (SqliteCommand command = sqlConnection.CreateCommand())
				{
					command.CommandText = sqlStr;
					foreach (string key in sqlParams.Keys)
					{
						command.Parameters.AddWithValue(key, sqlParams[key]);
					}

					debugQuery(command);
					using (SqliteDataReader dataReader = command.ExecuteReader())
					{
						using (MemoryStream blobStream = new MemoryStream())
						{
							while (dataReader.Read())
							{
								byte[] blobItemBytes = readBlobData(dataReader);
								blobStream.Write(blobItemBytes, 0, blobItemBytes.Length);
							}
							dataReader.Close();
							return blobStream.ToArray();
						}
					}
				}
			}
			catch (Exception ex)
			{
				debugError(ex.Message + ": " + sqlStr);
				return null;
			}
		}

		/// <summary>
		/// Reads column 0 in 2048-byte chunks from a growing offset until GetBytes returns 0. For
		/// example, a 5000-byte blob is read as 2048, 2048 and 904 bytes.
		/// </summary>
		private byte[] readBlobData(SqliteDataReader? dataReader)
		{
			if (dataReader?.IsDBNull(0) == true)
			{
				return new byte[0];
			}
			byte[] buffer = new byte[2048];
			long dataIndex = 0;
			long bytesRead = 0;
			using (MemoryStream blobStream = new MemoryStream())
			{
				while (0 < (bytesRead = dataReader.GetBytes(0, dataIndex, buffer, 0, buffer.Length)))
				{
					blobStream.Write(buffer, 0, (int)bytesRead);
					dataIndex += bytesRead;
				}
				return blobStream.ToArray();
			}
		}

		/// <summary>
		/// Binds the blob as a byte array after the other parameters. Returns true only if at least
		/// one row changed, so an UPDATE that matches nothing gives false.
		/// </summary>
		internal bool updateBlob(string sqlStr, NameValueCollection sqlParams, string blobPraameterName, byte[] blobBytes)
		{
			try
			{
				byte[] ret = new byte[0];
				strError = "";
				using (SqliteCommand command = sqlConnection.CreateCommand())
				{
					command.CommandText = sqlStr;
					foreach (string key in sqlParams.Keys)
					{
						command.Parameters.AddWithValue(key, sqlParams[key]);
					}

					command.Parameters.AddWithValue(blobPraameterName, blobBytes);

					debugQuery(command);
					return command.ExecuteNonQuery() > 0;
				}
			}
			catch (Exception ex)
			{
				debugError(ex.Message + ": " + sqlStr);
				return false;
			}
		}

		/// <summary>
		/// Builds the logged text by replacing each parameter name in a copy of the command text,
		/// with string values in single quotes. The command itself is left unchanged.
		/// </summary>
		public void debugQuery(SqliteCommand sQLiteCommand)
		{
			string sltQuery = sQLiteCommand.CommandText;
			foreach (SqliteParameter prm in sQLiteCommand.Parameters)
			{
				string tmp = (prm.Value is string) ? "'" : "";
				sltQuery = sltQuery.Replace(prm.ParameterName.ToString(), tmp + prm.Value.ToString() + tmp);
			}

			Console.WriteLine($"{DateTime.Now} SQL QUERY:\r\n{sltQuery}");
		}

		public void debugError(string errorMessage)
		{
			Console.Error.WriteLine($"> > > > > > > > > > > > > > \r\nSQL ERROR:\r\n{errorMessage}");
		}

		/// <summary>
		/// The table name is wrapped in backticks with any backtick inside it doubled, and a null
		/// name becomes empty. The id is compared in its Guid string form, and a failed count of -1
		/// reads as not existing.
		/// </summary>
		public bool isItemExists(Guid itemId, string tableName)
		{
			string sqlCommand = "SELECT COUNT(`id`) FROM `" + (tableName ?? "").Replace("`", "``") + "` WHERE `id`=@id";
			NameValueCollection sqlParams = new NameValueCollection() { { "@id", itemId.ToString() } };
			return sqlite.executeScalar(sqlCommand, sqlParams) > 0;
		}

		/// <summary>
		/// Unlike the NameValueCollection methods, this binds values with their own types. Returns
		/// true only when at least one row is affected.
		/// </summary>
		public bool execSql(string sqlStr, Dictionary<string, object> sqlParams)
		{
			try
			{
				using (SqliteCommand cmd = sqlConnection.CreateCommand())
				{
					cmd.CommandText = sqlStr;
					foreach (string key in sqlParams.Keys)
					{
						cmd.Parameters.AddWithValue(key, sqlParams[key]);
					}

					debugQuery(cmd);
					return (cmd.ExecuteNonQuery() > 0);
				}
			}
			catch (Exception ex)
			{
				debugError(ex.Message);
				return false;
			}
		}
	}
}
