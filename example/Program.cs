// Starts one upload run: Example.exe SITE_ID. App.config names the local database and the central
// server's endpoint.
using WPT_WebServiceClient;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            new UploaderWSClient(args[0]).ExecuteService();
        }
    }
}
