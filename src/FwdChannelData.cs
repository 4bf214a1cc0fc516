/*
 * Plain data carriers that callers fill in and DBComponent's insert methods read; they have public
 * fields only, with no validation.
 */
using System.Web;

namespace WPT_WebServiceClient
{
    /// <summary>
    /// IDs and counters default to 1 and RoutingInfo to an empty string, so an unset object still
    /// binds non-null values.
    /// </summary>
    public class FwdChannelData
    {
        public int RawDataID = 1;
        public int NetworkID = 1;
        public int HopCount = 1;
        public int MsgLength;
        public int MsgType = 1;
        public int SeqNumber = 1;
        public int NodeID = 1;
        public short AmbTemp;
        public short SetTemp;
        public short Pressure;
        public short BatteryStatus;
        public short PrimaryPathFailed;
        public short NoSecondaryPath;
        public short ManualSetPointFlag;
        public short OverrideHrs;
        public short OverrideFlag;
        public bool AckFlag;
        public string RoutingInfo = "";
    }

    /// <summary>
    /// Defaults to 1 in the same way, except that UpdateFlag starts at 0.
    /// </summary>
    public class DiagnosticData
    {
        public int NodeID = 1;
        public int NetworkID = 1;
        public int AlarmTypeID = 1;
        public int AlarmValue = 1;
        public int FwdChannelDataID = 1;
        public string AlarmDesc = "";
        public int WaitCycle = 1;
        public int UpdateFlag;
        
    }
}
