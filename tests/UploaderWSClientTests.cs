/*
 * Each test seeds the MySQL tables through Execute, hosts a fresh UploadService on the client's
 * configured endpoint, runs UploaderWSClient("0").ExecuteService, and then checks what the server
 * received and what WPT_SiteSettings holds. The host is always disposed after ExecuteService
 * returns, so the client has finished talking to it before the asserts run. The Database
 * collection stops xUnit from running these tests in parallel, which keeps them from sharing rows
 * in the same tables.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using MySqlConnector;
using UploadServer;
using WPT_WebServiceClient.WPTUploadService;
using Xunit;

namespace WPT_WebServiceClient.Tests
{
    /// <summary>
    /// Upload runs through ExecuteService against the database stand-in (stubs/db.sh) and the upload
    /// server stand-in, hosted here on the endpoint that the config names. The tables are emptied before
    /// and after each test.
    /// </summary>
    [Collection("Database")]
    public class UploaderWSClientTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this constructor and Dispose run around
        /// each test. Emptying the tables here also clears rows left behind by a run that stopped
        /// partway.
        /// </summary>
        public UploaderWSClientTests()
        {
            EmptyTables();
        }

        public void Dispose()
        {
            EmptyTables();
        }

        private static void EmptyTables()
        {
            foreach (string table in new[] { "WPT_SiteSettings", "WPT_Nodes", "WPT_FwdChannelData", "WPT_BwdChannelData",
                "WPT_NodeCurrentSetPoint", "WPT_NodeMonitor", "WPT_FwdChannelRawData", "WPT_Repeaters", "WPT_FCDNetworkStatus" })
            {
                // The table name is joined into the SQL text because a table name cannot be passed
                // as a parameter. The names come only from the fixed list above.
                Execute("DELETE FROM " + table);
            }
        }

        [Fact]
        public void NewSiteStoresTheIssuedSiteIDAndUploadsItsRows()
        {
            AddNode(1);
            AddNode(2);
            // The forward channel row belongs to node 2, so the upload should carry both nodes and
            // this one row that points to node 2.
            Execute("INSERT INTO WPT_FwdChannelData (RawDataID, NetworkID, HopCount, MsgType, SeqNumber, NodeID) VALUES (1, 1, 1, 1, 1, @p0)", 2);
            UploadService server = new UploadService();
            using (Host(server))
            {
                new UploaderWSClient("0").ExecuteService();
            }

            // Assert.Single returns the one element. It fails if the server accepted no upload or
            // more than one.
            UploadInputClass upload = Assert.Single(server.Received);
            Assert.Equal(2, upload.WPT_Nodes.Rows.Count);
            Assert.Equal(2, Convert.ToInt32(Assert.Single(upload.WPT_FwdChannelData.Rows.Cast<DataRow>())["NodeID"]));
            DataRow settings = Assert.Single(Settings());
            // The stored ID must match the SiteID the client sent, which this fresh server issued
            // as 1 through GetSiteID.
            Assert.Equal(upload.SiteID, Convert.ToInt32(settings["ID"]));
            Assert.NotEqual(DBNull.Value, settings["LastUploadedTime"]);
        }

        [Fact]
        public void SecondRunSendsOnlyTheRowsWrittenSinceTheFirst()
        {
            AddNode(1);
            UploadService server = new UploadService();
            using (Host(server))
            {
                new UploaderWSClient("0").ExecuteService();
                Thread.Sleep(1100); // upload times are kept to the second
                AddNode(2);
                new UploaderWSClient("0").ExecuteService();
            }

            Assert.Equal(2, server.Received.Count);
            // The same server would hand out 2 on a second GetSiteID call. Equal IDs therefore
            // show that the second run reused the ID stored in WPT_SiteSettings.
            Assert.Equal(server.Received[0].SiteID, server.Received[1].SiteID);
            Assert.Equal(2, Convert.ToInt32(Assert.Single(server.Received[1].WPT_Nodes.Rows.Cast<DataRow>())["NodeID"]));
        }

        [Fact]
        public void RefusedSiteKeepsItsSettingsRowAndUploadTime()
        {
            // A fresh UploadService issues IDs counting up from 1, so it never issued 999. It
            // refuses the upload with Status 1 and records nothing.
            Execute("INSERT INTO WPT_SiteSettings (ID) VALUES (@p0)", 999);
            AddNode(1);
            UploadService server = new UploadService();
            using (Host(server))
            {
                new UploaderWSClient("0").ExecuteService();
            }

            Assert.Empty(server.Received);
            DataRow settings = Assert.Single(Settings());
            Assert.Equal(999, Convert.ToInt32(settings["ID"]));
            Assert.Equal(DBNull.Value, settings["LastUploadedTime"]);
        }

        [Fact]
        public void WithNoServerListeningNoSiteIsLeftBehind()
        {
            AddNode(1);

            // No host is open, so the call reaches an endpoint where nothing listens. The test
            // still expects ExecuteService to return without throwing and to leave no settings
            // row.
            new UploaderWSClient("0").ExecuteService();

            Assert.Empty(Settings());
        }

        private static ServiceHost Host(UploadService server)
        {
            ClientSection client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            // The first client endpoint in system.serviceModel/client is used, so the server
            // listens at the same address the client sends to.
            return UploadService.Open(server, client.Endpoints[0].Address.ToString());
        }

        private static void AddNode(int nodeID)
        {
            Execute("INSERT INTO WPT_Nodes (NodeID, NetworkID) VALUES (@p0, 1)", nodeID);
        }

        private static DataRow[] Settings()
        {
            return Execute("SELECT ID, LastUploadedTime FROM WPT_SiteSettings").Rows.Cast<DataRow>().ToArray();
        }

        private static DataTable Execute(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["WPT"].ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // Values bind in order as @p0, @p1 and so on, which matches the placeholders
                    // the callers write.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                connection.Open();
                DataTable table = new DataTable();
                // Load reads the whole result before the connection closes. For DELETE and INSERT
                // statements the table comes back with no rows.
                table.Load(command.ExecuteReader());
                return table;
            }
        }
    }
}
