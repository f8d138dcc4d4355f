/*
 * Reads, renames and deletes stream names that are kept as string fields in an OleDb database, and
 * checks whether a stream is used by an operation. One singleton holds one connection, whose
 * string comes from SetDatabasePath; that must be called before any query. Each public method
 * opens the connection, does its work through a private helper that expects it open, and closes it
 * in finally. Writes run inside a transaction. An OleDbException is reported through ErrorReporter
 * and turned into a null, empty or false result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;
using BelneLia.BatchPlus.ErrorReporter;
using BelneLia.BatchPlus.Operations.Configuration;
using BelneLia.BatchPlus.SharedTypes;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
	public class StreamDataManager
	{
		private StreamDataManager()
		{ }

		public static StreamDataManager GetStreamDataManagerSingleton()
		{
			return singleton;
		}

		public void SetDatabasePath(string path)
		{
			// A new string takes effect on the next Open, since every method closes the connection
			// before it returns.
			connection.ConnectionString = SQLCommandAdapter.GenerateConnectionString(path);
		}

		public List<string> LoadStreamNameList()
		{
			// Stays null when the query throws, so callers must handle null as well as an empty
			// list.
			List<string> result = null;
			try
			{
				connection.Open();
				result = LoadStreamOnlyWhileConnectionOpen();
			}
			catch (OleDbException ex1)
			{
				string method = ResourceKey.GetString("Database");
				string info = ex1.ToString();
				ErrorReporter.ErrorReporter.ReportError(method, ErrorLevel.Error, info, true, false, true);
			}
			finally
			{
				connection.Close();
			}
			return result;
		}

		public List<StreamInformation> LoadStreamInfromationList()
		{
			// Starts as an empty list, which is what the method returns if the query throws.
			List<StreamInformation> result = new List<StreamInformation>();
			try
			{
				connection.Open();
				result = LoadStreamInformationOnlyWhileConnectionOpen();
			}
			catch (OleDbException ex1)
			{
				string method = ResourceKey.GetString("Database");
				string info = ex1.ToString();
				ErrorReporter.ErrorReporter.ReportError(method, ErrorLevel.Error, info, true, false, true);
			}
			finally
			{
				connection.Close();
			}
			return result;
		}

		public bool RenameStream(string fromName, string toName)
		{
			bool result = false;
			OleDbTransaction transaction = null;
			try
			{
				connection.Open();
				transaction = connection.BeginTransaction();
				// result is true only when at least one row was renamed, but the transaction
				// commits either way.
				result = UpdateStreamWhileConnectionOpen(fromName, toName, transaction);
				transaction.Commit();
			}
			catch (OleDbException ex1)
			{
				result = false;
				// Rolls back only when the transaction was begun; a failure in Open leaves it
				// null.
				if (null != transaction)
				{
					transaction.Rollback();
				}
				string method = ResourceKey.GetString("Database");
				string info = ex1.ToString();
				ErrorReporter.ErrorReporter.ReportError(method, ErrorLevel.Error, info, true, false, true);
			}
			finally
			{
				connection.Close();
			}
			return result;
		}

		public bool Delete(string streamName)
		{
			bool result = false;
			OleDbTransaction transaction = null;
			try
			{
				connection.Open();
				transaction = connection.BeginTransaction();
				Delete(streamName, transaction);
				transaction.Commit();
				// Success means the commit went through. A name that matches no rows still returns
				// true, because the row count from the inner Delete is not used.
				result = true;
			}
			catch (OleDbException ex)
			{
				result = false;
				SQLHelper.RollBack(transaction);
				string method = ResourceKey.GetString("Database");
				string info = ex.ToString();
				ErrorReporter.ErrorReporter.ReportError(method, ErrorLevel.Error, info, true, false, true);
			}
			finally
			{
				connection.Close();
			}
			return result;
		}

		/// <summary>
		/// Looks for the stream name among the rows the stored query returns for field type 100166.
		/// The first match not owned by exceptOperationInstanceID is returned through
		/// usedInOperationInstanceID. Returns false when stream is null or empty, when nothing
		/// matches, or when the query fails.
		/// </summary>
		public bool IsStreamUsed(string stream, long? exceptOperationInstanceID, out long? usedInOperationInstanceID)
		{
			usedInOperationInstanceID = null;
			if (string.IsNullOrEmpty(stream))
			{
				return false;
			}
			bool result = false;
			try
			{
				connection.Open();
				OleDbCommand command = new OleDbCommand("QryTblGroupDataTblFieldDataForGroupTypeIDFieldTypeIDLongValue", connection);
				command.CommandType = System.Data.CommandType.StoredProcedure;
				command.Parameters.AddWithValue("pFieldTypeID", 100166);
				command.Parameters.AddWithValue("pLongValue", -1);
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					int stringIndex = reader.GetOrdinal("StringValue");
					int operationIDIndex = reader.GetOrdinal("OperationID");
					long? longValue = null;
					object stringValue = null;
					while (reader.Read())
					{
						SQLHelper.GetValue(reader, stringIndex, ref stringValue);
						SQLHelper.GetValue(reader, operationIDIndex, ref longValue);
						string str = stringValue as string;
						// The comparison is case- and culture-sensitive, and a null field never
						// equals a non-empty stream.
						if (0 == string.Compare(stream, str))
						{
							// A match owned by the excluded operation is skipped, and the search
							// goes on.
							if (exceptOperationInstanceID.HasValue && exceptOperationInstanceID == longValue)
							{
								continue;
							}
							usedInOperationInstanceID = longValue;
							// Returning from inside the using and try blocks still disposes the
							// reader and closes the connection in finally.
							return true;
						}
					}
				}
			}
			catch (OleDbException ex1)
			{
				string method = ResourceKey.GetString("Database");
				string info = ex1.ToString();
				ErrorReporter.ErrorReporter.ReportError(method, ErrorLevel.Error, info, true, false, true);
			}
			finally
			{
				connection.Close();
			}
			return result;
		}

		/// <summary>
		/// Runs the same stored query as IsStreamUsed, but for field type 100033, and returns every
		/// non-null StringValue.
		/// </summary>
		private List<string> LoadStreamOnlyWhileConnectionOpen()
		{
			List<string> result = null;
			OleDbCommand command = new OleDbCommand("QryTblGroupDataTblFieldDataForGroupTypeIDFieldTypeIDLongValue", connection);
			command.CommandType = System.Data.CommandType.StoredProcedure;
			command.Parameters.AddWithValue("pFieldTypeID", 100033);
			command.Parameters.AddWithValue("pLongValue", -1);
			using (OleDbDataReader reader = command.ExecuteReader())
			{
				result = GetStringValue(reader);
			}
			return result;
		}

		private List<StreamInformation> LoadStreamInformationOnlyWhileConnectionOpen()
		{
			List<StreamInformation> result = null;
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("SELECT DISTINCTROW TextRecipe.ID AS ");
			stringBuilder.Append("OperationID");
			stringBuilder.Append(", ");
			stringBuilder.Append("TextRecipe.OperationName AS ");
			stringBuilder.Append("OperationName");
			stringBuilder.Append(", ");
			stringBuilder.Append("TextRecipe.Label AS ");
			stringBuilder.Append("OperationLabel");
			stringBuilder.Append(", ");
			stringBuilder.Append("TblGroupData.GroupTypeID AS  ");
			stringBuilder.Append("GroupTypeID");
			stringBuilder.Append(", ");
			stringBuilder.Append("TblGroupData.GroupIndex AS ");
			stringBuilder.Append("GroupIndex");
			stringBuilder.Append(", ");
			stringBuilder.Append("TblFieldData.FieldTypeID AS ");
			stringBuilder.Append("FieldTypeID");
			stringBuilder.Append(", ");
			stringBuilder.Append("TblFieldData.StringValue AS ");
			stringBuilder.Append("StringValue");
			stringBuilder.Append(" FROM (TextRecipe INNER JOIN (TblGroupData INNER JOIN TblFieldData ON TblGroupData.GroupID = TblFieldData.GroupID) ON");
			stringBuilder.Append(" TextRecipe.ID = TblGroupData.OperationID) INNER JOIN Operation ON TblGroupData.OperationID = Operation.OperationID ");
			// The two ? markers are bound by position: the first gets 100033 and the second gets
			// 100166. OleDb ignores the repeated parameter names.
			stringBuilder.Append(" WHERE (TextRecipe.Type='Operation' AND (TblFieldData.FieldTypeID =? OR TblFieldData.FieldTypeID =? ))");
			OleDbCommand command = new OleDbCommand(stringBuilder.ToString(), connection);
			command.CommandType = System.Data.CommandType.Text;
			command.Parameters.AddWithValue("TblFieldData.FieldTypeID", 100033);
			command.Parameters.AddWithValue("TblFieldData.FieldTypeID", 100166);
			using (OleDbDataReader reader = command.ExecuteReader())
			{
				result = GetStreamInformationList(reader);
				reader.Close();
			}
			return result;
		}

		private bool Delete(string streamName, OleDbTransaction transaction)
		{
			// Only the field type is formatted into the SQL. The stream name goes in as a
			// parameter, and null is sent as an empty string.
			string deleteSQL = string.Format("Delete From TblFieldData where FieldTypeID = {0} AND StringValue = ?", 100033);
			OleDbCommand deleteCommand = new OleDbCommand(deleteSQL, transaction.Connection, transaction);
			deleteCommand.Parameters.AddWithValue("StringValue", streamName ?? string.Empty);
			return deleteCommand.ExecuteNonQuery() > 0;
		}

		private List<string> GetStringValue(OleDbDataReader reader)
		{
			List<string> result = new List<string>();
			int stringIndex = reader.GetOrdinal("StringValue");
			while (reader.Read())
			{
				// DBNull rows are skipped, so the list can be shorter than the number of rows.
				if (!(reader[stringIndex] is DBNull))
				{
					result.Add(reader.GetString(stringIndex));
				}
			}
			return result;
		}

		private List<StreamInformation> GetStreamInformationList(OleDbDataReader reader)
		{
			List<StreamInformation> result = new List<StreamInformation>();
			int operationIDIndex = reader.GetOrdinal("OperationID");
			int operationNameIndex = reader.GetOrdinal("OperationName");
			int operationLabelIndex = reader.GetOrdinal("OperationLabel");
			int groupTypeIndex = reader.GetOrdinal("GroupTypeID");
			int groupIndexxIndex = reader.GetOrdinal("GroupIndex");
			int fieldTypeIDIndex = reader.GetOrdinal("FieldTypeID");
			int stringValueIndex = reader.GetOrdinal("StringValue");
			while (reader.Read())
			{
				object tempObj = null;
				SQLHelper.GetValue(reader, operationIDIndex, ref tempObj);
				int operationID;
				// Rows whose operation ID, group type or field type does not parse as an int are
				// skipped.
				if (!int.TryParse(tempObj.ToString(), out operationID))
				{
					continue;
				}

				// A DBNull name, label or value is read as null.
				string operationName = reader.IsDBNull(operationNameIndex) ? null : reader.GetString(operationNameIndex);
				string operationLabel = reader.IsDBNull(operationLabelIndex) ? null : reader.GetString(operationLabelIndex);

				SQLHelper.GetValue(reader, groupTypeIndex, ref tempObj);
				int groupType;
				if (!int.TryParse(tempObj.ToString(), out groupType))
				{
					continue;
				}

				int? groupIndex = null;
				SQLHelper.GetValue(reader, groupIndexxIndex, ref tempObj);
				// GroupIndex stays null when the value is null or its text is empty; otherwise it
				// is converted to int.
				if (null != tempObj && false == string.IsNullOrEmpty(tempObj.ToString()))
				{
					groupIndex = Convert.ToInt32(tempObj);
				}

				SQLHelper.GetValue(reader, fieldTypeIDIndex, ref tempObj);
				int fieldTypeID;
				if (!int.TryParse(tempObj.ToString(), out fieldTypeID))
				{
					continue;
				}

				string fieldValue = reader.IsDBNull(stringValueIndex) ? null : reader.GetString(stringValueIndex);

				StreamInformation info = new StreamInformation(operationID, operationName, operationLabel
					, groupType, groupIndex, fieldTypeID, fieldValue);
				result.Add(info);
			}
			return result;
		}

		/// <summary>
		/// Updates StringValue from fromName to toName for field type 100033 only, and returns true
		/// when any row changed.
		/// </summary>
		private bool UpdateStreamWhileConnectionOpen(string fromName, string toName, OleDbTransaction transaction)
		{
			OleDbParameter updatedName = SQLHelper.CreateParameter("StringValue", OleDbType.VarChar, toName);

			string updateSQL = SQLHelper.CreateUpdateSQL("TblFieldData", updatedName);
			// OleDb binds ? markers by position, so the Add calls below must follow marker order:
			// first the new value from the generated update text, then the two WHERE values
			// appended here.
			updateSQL += " Where (StringValue = ? And FieldTypeID = ?)";

			OleDbCommand command = new OleDbCommand(updateSQL, transaction.Connection, transaction);
			command.Parameters.Add(updatedName);
			command.Parameters.Add(SQLHelper.CreateParameter("StringValue", OleDbType.VarChar, fromName));
			command.Parameters.Add(SQLHelper.CreateParameter("FieldTypeID", OleDbType.Integer, 100033));

			return command.ExecuteNonQuery() > 0;
		}

		/// <summary>
		/// Every caller shares this instance and its single connection, so SetDatabasePath affects
		/// all of them.
		/// </summary>
		private static readonly StreamDataManager singleton = new StreamDataManager();
		OleDbConnection connection = new OleDbConnection();
	}
}
