/*
 * Wraps the local database in blocking calls. Each method builds a Database from the default
 * configuration through DatabaseFactory, binds parameters to a stored procedure or an inline SQL
 * command, and runs it. Reads return a DataSet or a site ID. Most writes report success through
 * the shared row-count helper, but the two procedures with an error output parameter throw when
 * that message is not empty. No state is kept between calls, so the methods can be called in any
 * order. FwdChannelData and DiagnosticData objects supply the values for the two insert methods.
 */
using System;
using System.Web;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace WPT_WebServiceClient
{
   /// <summary>
   /// Holds no fields, and every call creates its own Database instance, so methods share nothing
   /// through this class.
   /// </summary>
   internal class DBComponent
    {
        /// <summary>
        /// Names the result tables by position, so usp_GetDataForServerUpload must return at least
        /// ten result sets in exactly this order; with fewer, indexing Tables throws. The names let
        /// callers select tables by name rather than by index.
        /// </summary>
        public DataSet GetDataForServerUpload()
        {
            Database database = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbcommand = database.GetStoredProcCommand("[usp_GetDataForServerUpload]");
            DataSet ds = database.ExecuteDataSet(dbcommand);

            ds.Tables[0].TableName = "WPT_SiteSettings";
            ds.Tables[1].TableName = "WPT_Nodes";
            ds.Tables[2].TableName = "WPT_FwdChannelData";
            ds.Tables[3].TableName = "WPT_BwdChannelData";
            ds.Tables[4].TableName = "WPT_NodeCurrentSetPoint";
            ds.Tables[5].TableName = "tmpWPT_NodeMonitor";
            ds.Tables[6].TableName = "LastUploadedDate";
            ds.Tables[7].TableName = "WPT_FwdChannelRawData";
            ds.Tables[8].TableName = "WPT_Repeaters";
            ds.Tables[9].TableName = "WPT_FCDNetworkStatus";

            return ds;
        }

        /// <summary>
        /// There is no WHERE clause, so every row in WPT_SiteSettings receives the value. A null
        /// argument is stored as an empty string, and the method returns false if the table has no
        /// rows.
        /// </summary>
        public bool UpdateLastUploadedTime(string LastUploadedTime)
        {
            Database database = DatabaseFactory.CreateDatabase();

            string SQLSTR = "Update WPT_SiteSettings SET LastUploadedTime=@LastUploadedTime";

            System.Data.Common.DbCommand dbcommand = database.GetSqlStringCommand(SQLSTR);

            database.AddInParameter(dbcommand, "@LastUploadedTime", DbType.String, LastUploadedTime ?? "");

            return executeNonQuery(database, dbcommand);
        }

        /// <summary>
        /// Removes every site row and returns false when the table was already empty, because no
        /// rows are affected.
        /// </summary>
        public bool DeleteSite()
        {
            Database database = DatabaseFactory.CreateDatabase();
            string SQLSTR = "DELETE FROM WPT_SiteSettings";
            System.Data.Common.DbCommand dbcommand = database.GetSqlStringCommand(SQLSTR);
            return executeNonQuery(database, dbcommand);
        }

        /// <summary>
        /// The result is true only if usp_AddSiteSettings reports at least one affected row.
        /// </summary>
        public bool CreateSite(int SiteID)
        {
            Database database = DatabaseFactory.CreateDatabase();

            System.Data.Common.DbCommand dbcommand = database.GetStoredProcCommand("[usp_AddSiteSettings]");

            database.AddInParameter(dbcommand, "@p_SiteID", DbType.Int32, SiteID);

            return executeNonQuery(database, dbcommand);
        }

        /// <summary>
        /// Returns the ID of the first row read, or 0 when the table is empty or that ID is null.
        /// For example, a single row with ID 7 gives 7; with several rows, only the first counts.
        /// </summary>
        public int IsSiteExist()
        {
            Database database = DatabaseFactory.CreateDatabase();

            string SQLSTR = "SELECT ID FROM WPT_SiteSettings";

            System.Data.Common.DbCommand dbcommand = database.GetSqlStringCommand(SQLSTR);

            DataSet ds = database.ExecuteDataSet(dbcommand);

            int siteID = 0;

            if (ds.Tables[0].Rows.Count > 0)
            {
                if (!ds.Tables[0].Rows[0].IsNull("ID"))
                {
                    // Parsing the text form throws if the column holds anything other than an
                    // integer.
                    siteID = int.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                }
            }

            return siteID;


        }

        /// <summary>
        /// Passes both IDs to usp_UpdateBwdChannelAckStatus and returns true only if it reports an
        /// affected row.
        /// </summary>
        public bool UpdateBwdChannelData(int BwdChannelDataID, int RawDataID)
        {
            Database database = DatabaseFactory.CreateDatabase();

            System.Data.Common.DbCommand dbcommand = database.GetStoredProcCommand("usp_UpdateBwdChannelAckStatus");

            database.AddInParameter(dbcommand, "@BwdChannelDataID", DbType.Int32, BwdChannelDataID);
            database.AddInParameter(dbcommand, "@RawDataID", DbType.Int32, RawDataID);

            return executeNonQuery(database, dbcommand);
        }

        /// <summary>
        /// Returns the procedure's result sets unchanged, with their default table names.
        /// </summary>
        public DataSet GetFwdChannelData()
        {
            Database database = DatabaseFactory.CreateDatabase();
            System.Data.Common.DbCommand dbcommand = database.GetStoredProcCommand("usp_GetFwdChannelData");

            return database.ExecuteDataSet(dbcommand);

        }

        public bool InsertFwdChanneldata(FwdChannelData objFwdChannelData)
        {
            Database database = DatabaseFactory.CreateDatabase();

            System.Data.Common.DbCommand dbcommand = database.GetStoredProcCommand("[usp_InsertFwdChannelData]");
            
            database.AddInParameter(dbcommand, "@RawDataID", DbType.Int32, objFwdChannelData.RawDataID);
            database.AddInParameter(dbcommand, "@NetworkId", DbType.Int16, objFwdChannelData.NetworkID);
            database.AddInParameter(dbcommand, "@HopCount", DbType.Int16, objFwdChannelData.HopCount);
            database.AddInParameter(dbcommand, "@MessageType", DbType.Int16, objFwdChannelData.MsgType);
            database.AddInParameter(dbcommand, "@SequenceNumber", DbType.Int16, objFwdChannelData.SeqNumber);
            database.AddInParameter(dbcommand, "@OrginatorId", DbType.Int32, objFwdChannelData.NodeID);

            database.AddInParameter(dbcommand, "@AmbientTemp", DbType.Int16, objFwdChannelData.AmbTemp);
            database.AddInParameter(dbcommand, "@SetTemp", DbType.Int16, objFwdChannelData.SetTemp);
            database.AddInParameter(dbcommand, "@Pressure", DbType.Int16, objFwdChannelData.Pressure);
            database.AddInParameter(dbcommand, "@BatteryStatus", DbType.Int16, objFwdChannelData.BatteryStatus);

            database.AddInParameter(dbcommand, "@PrimaryPathNA", DbType.Int16, objFwdChannelData.PrimaryPathFailed);
            database.AddInParameter(dbcommand, "@SecondaryPathNA", DbType.Int16, objFwdChannelData.NoSecondaryPath);
            database.AddInParameter(dbcommand, "@ManualSetPointFlag", DbType.Int16, objFwdChannelData.ManualSetPointFlag);
            database.AddInParameter(dbcommand, "@OverrideHours", DbType.Int16, objFwdChannelData.OverrideHrs);
            database.AddInParameter(dbcommand, "@OverrideFlag", DbType.Int16, objFwdChannelData.OverrideFlag);
            database.AddInParameter(dbcommand, "@RoutingInfo", DbType.String, objFwdChannelData.RoutingInfo);
            return executeNonQuery(database, dbcommand);
        }

        public bool InsertDiagnosticData(DiagnosticData objDiagnosticData)
        {
            Database database = DatabaseFactory.CreateDatabase();

            System.Data.Common.DbCommand dbcommand = database.GetStoredProcCommand("[usp_UpdateDiagnosticData]");

            database.AddInParameter(dbcommand, "@NodeID", DbType.Int32, objDiagnosticData.NodeID);
            // The short casts narrow in an unchecked context, so an int above 32767 wraps before
            // binding; 70000 becomes 4464.
            database.AddInParameter(dbcommand, "@NetworkId", DbType.Int16, (short)objDiagnosticData.NetworkID);
            database.AddInParameter(dbcommand, "@AlarmTypeID", DbType.Int16, (short)objDiagnosticData.AlarmTypeID);
            database.AddInParameter(dbcommand, "@AlarmValue", DbType.Int16, (short)objDiagnosticData.AlarmValue);
            database.AddInParameter(dbcommand, "@FwdChannelDataID", DbType.Int32, objDiagnosticData.FwdChannelDataID);
            database.AddInParameter(dbcommand, "@AlarmDescription", DbType.String, objDiagnosticData.AlarmDesc);
            database.AddInParameter(dbcommand, "@WaitCycle", DbType.Int16, objDiagnosticData.WaitCycle);
            database.AddInParameter(dbcommand, "@UpdateFlag", DbType.Int16, objDiagnosticData.UpdateFlag);

            return executeNonQuery(database, dbcommand);
        }

        public bool FindAndUpdateDefectiveNode(int intWaitInterval)
        {
            Database database = DatabaseFactory.CreateDatabase();

            System.Data.Common.DbCommand dbcommand = database.GetStoredProcCommand("[usp_FindAndUpdateDefectiveNode]");

            database.AddInParameter(dbcommand, "@p_WaitInterval", DbType.Int32, intWaitInterval);
            database.AddOutParameter(dbcommand, "@p_ErrorMsg", DbType.String, 300);

            // The row count is ignored here, and success is judged only by the output message.
            executeNonQuery(database, dbcommand);

            // A DBNull output converts to an empty string, so a procedure that leaves the message
            // unset counts as success.
            if (dbcommand.Parameters["@p_ErrorMsg"].Value.ToString() == "")
            {
                return true;
            }
            else
            {
                // Any non-empty message is raised as a plain Exception carrying that text.
                throw new Exception(dbcommand.Parameters["@p_ErrorMsg"].Value.ToString());
            }

        }

        /// <summary>
        /// Follows the same pattern as FindAndUpdateDefectiveNode: returns true on an empty error
        /// message and throws otherwise, regardless of how many rows were affected.
        /// </summary>
        public bool ExecuteToD()
        {
            Database database = DatabaseFactory.CreateDatabase();

            System.Data.Common.DbCommand dbcommand = database.GetStoredProcCommand("[usp_ToD]");
            database.AddOutParameter(dbcommand, "@p_ErrorMsg", DbType.String, 300);

            executeNonQuery(database, dbcommand);

            if (dbcommand.Parameters["@p_ErrorMsg"].Value.ToString() == "")
            {
                return true;
            }
            else
            {
                throw new Exception(dbcommand.Parameters["@p_ErrorMsg"].Value.ToString());
            }
        }

        /// <summary>
        /// Converts the affected-row count to a bool: any positive count gives true, and zero or a
        /// negative count gives false.
        /// </summary>
        private bool executeNonQuery(Database db, System.Data.Common.DbCommand dbcommand)
        {
            int num = db.ExecuteNonQuery(dbcommand);

            if (num > 0)
            {
                return true;
            }

            return false;
        }

   }
}
