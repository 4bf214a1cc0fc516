using System;
using CYSYS.CommonComponent;

namespace WPT_WebServiceClient
{
    public class Common
    {
        #region Message Methods

        /// <summary>
        /// This instance is never used; every logging method calls the static LogUtility members.
        /// </summary>
        private LogUtility AppLog = new LogUtility();

        /// <summary>        
        /// Gets or sets the log prefix string.
        /// </summary>
        public string LogPrefix = "UploaderWSClient : ";

        /// <summary>
        /// HexaDecimalToDecimal
        /// </summary>
        public int HextoDecimal(string HexNumber)
        {
            // Accepts hex digits only, with no "0x" prefix. For example, "1A" gives 26. Invalid
            // text throws FormatException, and a value above 7FFFFFFF throws OverflowException.
            return int.Parse(HexNumber, System.Globalization.NumberStyles.HexNumber);
        }

 
        /// <summary>
        /// This method is to write the debug message.
        /// </summary>
        /// <param name="Message">Gets or sets the message.</param>
        public  void DebugLog(string Message)
        {
            LogUtility.LogMessage(this.LogPrefix, Message, LogUtility.LogLevel.Debug);
        }
        /// <summary>
        /// This method is to write the Normal Message.
        /// </summary>        
        /// <param name="Message">Gets or sets the message.</param>
        public  void InfoLog(string Message)
        {
            LogUtility.LogMessage(this.LogPrefix, Message, LogUtility.LogLevel.Info);
        }
        /// <summary>
        /// This method is to write the Normal Error Message.
        /// </summary>        
        /// <param name="Message">Gets or sets the message.</param>
        public  void ErrorLog(string Message)
        {
            LogUtility.LogMessage(this.LogPrefix, Message, LogUtility.LogLevel.Error);
        }

        public void FatalLog(string Message, Exception ex)
        {
			// Fatal entries carry the full exception; the last argument is passed as null.
			LogUtility.LogException(this.LogPrefix, Message, LogUtility.LogLevel.Fatal, ex, null);
        }
        #endregion
    }
}
