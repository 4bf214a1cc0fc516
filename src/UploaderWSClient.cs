/*
 * Uploads a site's locally stored node and channel tables to a central SOAP service, registering
 * the site first if the local database has none. ExecuteService wraps uploadData, which resolves
 * the site ID, copies named DataSet tables into one UploadInputClass and sends it through
 * UploadData, trying up to three times. The isNewSite flag is set only when the central server
 * issued the ID in this run. It is shared with UploadData and DeleteSite so that a failed upload
 * removes a site created by that run. The SOAP client is closed or aborted once, at the end of
 * uploadData.
 */
using WPT_WebServiceClient.WPTUploadService;
using System;

namespace WPT_WebServiceClient
{
    public class UploaderWSClient
    {
        /// <summary>
        /// Set from the constructor argument, then replaced by the local database's value at the
        /// start of each uploadData call.
        /// </summary>
        private int siteID;
        private bool isNewSite = false;
        private DBComponent objDBComponent = new DBComponent();
        private Common objCommon = new Common();

        public UploaderWSClient(string SiteID)
        {
            // int.Parse throws on non-numeric text or a value beyond Int32 range, so construction
            // fails before any upload is attempted.
            siteID = int.Parse(SiteID);
        }
         /// <summary>
         /// Any exception escaping uploadData, including one thrown while closing the client, is
         /// logged as fatal and not rethrown, so the caller never sees the failure.
         /// </summary>
         public void ExecuteService()
        {
            try
            {
                objCommon.InfoLog("Start Execution");
                uploadData();
                objCommon.InfoLog("Finished Execution");
            }
            catch(Exception ex)
            {
                objCommon.FatalLog("Error in Upload.", ex);

            }
             

        }
        /// <summary>
        /// uploading the latest node data and signal strenght to central server
        /// </summary>
         
        private void uploadData()
        {
            objCommon.DebugLog("Creating Web Service Instance"); 
            // The client is built from the endpoint named "UploadServiceSoap1" in the
            // application's WCF configuration.
            UploadServiceSoapClient objWSClient = new UploadServiceSoapClient("UploadServiceSoap1");
            UploadInputClass objUploadInputClass = new UploadInputClass();
            // Starts as an empty DataSet so that the later attempts still receive a non-null value
            // if the database read throws.
            System.Data.DataSet ds = new System.Data.DataSet();

            objCommon.DebugLog("Created Web Service Instance");
            bool Uploaded=false;
            try
            {
                objCommon.DebugLog("Calling GetDataForServerUpload..");
                // A return of 0 means the local database holds no site; any other value is reused
                // as the site ID.
                siteID = objDBComponent.IsSiteExist();
                if (siteID == 0)
                {

                    objCommon.DebugLog("Gettings siteid from central server");
                    siteID = objWSClient.GetSiteID();
                    objCommon.DebugLog("Site ID:" + siteID.ToString());
                    objCommon.DebugLog("Creating site settings");
                    objDBComponent.CreateSite(siteID);
                    objCommon.DebugLog("Completed Creating site settings");
                    isNewSite = true;
                }
                else
                {
                    objCommon.DebugLog("Updating site settings");                    
                    objCommon.DebugLog("Site ID:" + siteID.ToString());
                    objDBComponent.CreateSite(siteID);
                    objCommon.DebugLog("Completed updating site settings");
                }

                objUploadInputClass.SiteID = siteID;

                ds = objDBComponent.GetDataForServerUpload();
                objCommon.DebugLog("Got the data from database");
                objCommon.DebugLog("Tables Count:" + ds.Tables.Count.ToString());
                // Tables[name] returns null for a missing table, so the Rows access throws and the
                // first attempt's catch handles it; all nine tables named here must be present.
                objCommon.DebugLog("WPT_SiteSettings Rows Count:" + ds.Tables["WPT_SiteSettings"].Rows.Count.ToString());
                objUploadInputClass.WPT_SiteSettings = ds.Tables["WPT_SiteSettings"];
                objCommon.DebugLog("WPT_Nodes Rows Count:" + ds.Tables["WPT_Nodes"].Rows.Count.ToString());
                objUploadInputClass.WPT_Nodes = ds.Tables["WPT_Nodes"];
                objCommon.DebugLog("WPT_FwdChannelData Rows Count:" + ds.Tables["WPT_FwdChannelData"].Rows.Count.ToString());
                objUploadInputClass.WPT_FwdChannelData = ds.Tables["WPT_FwdChannelData"];
                objCommon.DebugLog("WPT_BwdChannelData Rows Count:" + ds.Tables["WPT_BwdChannelData"].Rows.Count.ToString());
                objUploadInputClass.WPT_BwdChannelData = ds.Tables["WPT_BwdChannelData"];
                objCommon.DebugLog("WPT_NodeCurrentSetPoint Rows Count:" + ds.Tables["WPT_NodeCurrentSetPoint"].Rows.Count.ToString());
                objUploadInputClass.WPT_NodeCurrentSetPoint = ds.Tables["WPT_NodeCurrentSetPoint"];
                objCommon.DebugLog("tmpWPT_NodeMonitor Rows Count:" + ds.Tables["tmpWPT_NodeMonitor"].Rows.Count.ToString());
                objUploadInputClass.WPT_NodeMonitor = ds.Tables["tmpWPT_NodeMonitor"];
                objCommon.DebugLog("WPT_FwdChannelRawData Rows Count:" + ds.Tables["WPT_FwdChannelRawData"].Rows.Count.ToString());
                objUploadInputClass.WPT_FwdChannelRawdata = ds.Tables["WPT_FwdChannelRawData"];
                objCommon.DebugLog("WPT_Repeaters Rows Count:" + ds.Tables["WPT_Repeaters"].Rows.Count.ToString());
                objUploadInputClass.WPT_Repeaters = ds.Tables["WPT_Repeaters"];
                objCommon.DebugLog("WPT_FCDNetworkStatus Rows Count:" + ds.Tables["WPT_FCDNetworkStatus"].Rows.Count.ToString());
                objUploadInputClass.WPT_FCDNetworkStatus = ds.Tables["WPT_FCDNetworkStatus"];
                // Uploaded becomes true only if UploadData returns without throwing; a nonzero
                // status from the server does not throw, so it also ends the retries.
                UploadData(objWSClient, objUploadInputClass, ds);
                Uploaded = true;
                
            }
            catch(Exception FirstAttemptEX)
            {
                objCommon.DebugLog("Exeption Occured in Ist Attempt. " + FirstAttemptEX.Message);
                objCommon.FatalLog("Exeption Occured in Ist Attempt.", FirstAttemptEX);
                if (FirstAttemptEX.Source == "mscorlib") FirstAttemptEX = null;
                
            }

                try
                {
                // Runs only when the first attempt threw; the same input object and DataSet are
                // sent again unchanged.
                if (!Uploaded)
                {

                        objCommon.DebugLog("2nd Attempt");
                        Uploaded = false;
                        UploadData(objWSClient, objUploadInputClass, ds);
                        Uploaded = true;
                        objCommon.DebugLog("2nd Attempt Succeded.");

                }
                }
            catch(Exception SecondAttemptEX)
                {
                    objCommon.DebugLog("Exeption Occured in 2nd Attempt. " + SecondAttemptEX.Message);
                    objCommon.FatalLog("Exeption Occured in 2nd Attempt.", SecondAttemptEX);
                    if (SecondAttemptEX.Source == "mscorlib") SecondAttemptEX = null;

                }
            try{
                // Third and last attempt, reached only if both earlier attempts threw.
                if (!Uploaded)
                {
                    objCommon.DebugLog("3rd Attempt");
                    Uploaded = false;
                    UploadData(objWSClient, objUploadInputClass, ds);
                    Uploaded = true;
                    objCommon.DebugLog("3rd Attempt Succeded.");
                }
            }
            catch(Exception ThirdAttemptEX)
            {
                objCommon.FatalLog("Error in Connecting to Central server Web Service.", ThirdAttemptEX);
                // After the third failure, a site registered during this run is removed from the
                // local database.
                DeleteSite();
                

            }
            finally
            {
                // Releases the client whether or not an upload succeeded (Abort when it has faulted,
                // as Close throws then); this finally is attached only to the 3rd attempt's try block.
                if (objWSClient.State == System.ServiceModel.CommunicationState.Faulted) objWSClient.Abort();
                else objWSClient.Close();   
            }
        }

        private void UploadData(UploadServiceSoapClient objWSClient, UploadInputClass objUploadInputClass, System.Data.DataSet ds)
        {
            UploadOutputClass objUploadOutputClass = objWSClient.UploadDataVersion2(objUploadInputClass);
            // A status of 0 is treated as success; any other value is a rejection whose text is in
            // ErrorMessage.
            if (objUploadOutputClass.Status == 0)
            {
                if (isNewSite)
                {
                    // For a newly registered site, CreateSite is called again after the server
                    // accepts the upload.
                    objDBComponent.CreateSite(siteID);
                }
                // The timestamp is the first column of the first row of the LastUploadedDate
                // table; an empty table makes Rows[0] throw after the server has accepted the
                // data, so the caller runs another attempt.
                objDBComponent.UpdateLastUploadedTime(ds.Tables["LastUploadedDate"].Rows[0][0].ToString());
                objCommon.DebugLog("Last Uploaded Time : " + ds.Tables["LastUploadedDate"].Rows[0][0].ToString());
                objCommon.InfoLog("Successfully Completed");
            }
            else
            {
                objCommon.InfoLog("Upload Failed");
                // DeleteSite only acts on a site created in this run; the error message is logged
                // after the removal.
                DeleteSite();
                objCommon.ErrorLog(objUploadOutputClass.ErrorMessage);
            }
        }
        
        /// <summary>
        /// Undoes the CreateSite from uploadData only when isNewSite is set; a site that already
        /// existed locally is left in place.
        /// </summary>
        private void DeleteSite()
        {
            if (isNewSite)
            {
                objDBComponent.DeleteSite();
                objCommon.InfoLog("Deleting the Site ID");

            }
        }      
    }
}
