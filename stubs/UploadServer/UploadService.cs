// Stand-in for the central upload server, which can't be had here: a WCF ServiceHost with
// BasicHttpBinding on a loopback address, implementing the project's own UploadServiceSoap contract.
// Start: UploadServer.exe [address]; without an argument it takes the Address of its App.config.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using WPT_WebServiceClient.WPTUploadService;

namespace UploadServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UploadService : UploadServiceSoap
    {
        private readonly HashSet<int> issuedSiteIDs = new HashSet<int>();

        /// <summary>Every upload accepted, in the order it came.</summary>
        public readonly List<UploadInputClass> Received = new List<UploadInputClass>();

        public int GetSiteID()
        {
            int siteID = issuedSiteIDs.Count + 1;
            issuedSiteIDs.Add(siteID);
            return siteID;
        }

        public UploadOutputClass UploadData(UploadInputClass objUploadInputClass)
        {
            return UploadDataVersion2(objUploadInputClass);
        }

        public UploadOutputClass UploadDataVersion2(UploadInputClass objUploadInputClass)
        {
            int siteID = objUploadInputClass.SiteID;
            if (!issuedSiteIDs.Contains(siteID))
            {
                Console.WriteLine("Refused an upload from site " + siteID);
                return new UploadOutputClass { Status = 1, ErrorMessage = "Site ID " + siteID + " was not issued by this server." };
            }
            Console.WriteLine("Upload from site " + siteID + ":");
            foreach (DataTable table in new[] { objUploadInputClass.WPT_SiteSettings, objUploadInputClass.WPT_Nodes,
                objUploadInputClass.WPT_FwdChannelData, objUploadInputClass.WPT_BwdChannelData, objUploadInputClass.WPT_NodeCurrentSetPoint,
                objUploadInputClass.WPT_NodeMonitor, objUploadInputClass.WPT_FwdChannelRawdata, objUploadInputClass.WPT_Repeaters,
                objUploadInputClass.WPT_FCDNetworkStatus })
            {
                if (table != null)
                {
                    Console.WriteLine("  " + table.TableName + ": " + table.Rows.Count + " rows");
                }
            }
            Received.Add(objUploadInputClass);
            return new UploadOutputClass { Status = 0 };
        }

        public int Add(int a, int b)
        {
            return a + b;
        }

        /// <summary>Hosts the service on the address; its messages may be as large as an upload.</summary>
        public static ServiceHost Open(UploadService service, string address)
        {
            BasicHttpBinding binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
            ServiceHost host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(UploadServiceSoap), binding, address);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Address"];
            using (Open(new UploadService(), address))
            {
                Console.WriteLine("Upload server stand-in listening on " + address);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
