/*
 * Sends a batch of reports to the reports endpoint as one JSON array. It turns the HTTP reply into
 * a result holding a connection flag, an error text and the server's parsed data summary.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CefSharp.Wpf.Example.Extensions;
using CefSharp.Wpf.Example.Models;

namespace CefSharp.Wpf.Example.Helpers
{
    public static class ServerMelverenReportSender
    {
        public static async Task<ServerMelverenReportResult> Send(ServerMelverenReport[] serverMelverenReports)
        {
            ServerMelverenReportResult result = new ServerMelverenReportResult();
            // Without a connection reported by InternetChecker, nothing is posted and a fixed
            // error text is returned.
            if (!InternetChecker.IsInternetAvaliable())
            {
                result.IsConnectionSuccess = false;
                result.ConnectionError = "Network connection is unavailable";
                return result;
            }

            // Create the json string from the incoming object
            string json = JsonConvert.SerializeObject(serverMelverenReports);


            // Post the json to the server and return the output
            HttpResponseMessage responseMessage = await ServerSender.Post(AppUrl.UrlMelverenReports, json, "application/json");
            // ServerSender.Post turns thrown exceptions into a 500 response, so a failed
            // connection arrives here as a non-success status whose reason phrase holds the error.
            result.IsConnectionSuccess = responseMessage.IsSuccessStatusCode;
            if (result.IsConnectionSuccess)
            {
                if(responseMessage.Content != null)
                {
                    string content = await responseMessage.Content.ReadAsStringAsync();
                    ServerMelverenReportDataResult serverMelverenReportDataResult;
                    serverMelverenReportDataResult = null;
                    // A null data result, for example from a reply with no content, is read by
                    // Melveren's send step as a data error.
                    content.TryParseJson <ServerMelverenReportDataResult> (out serverMelverenReportDataResult);
                    result.ServerMelverenReportDataResult = serverMelverenReportDataResult;
                }
            }
            else
            {
                result.ConnectionError = responseMessage.ReasonPhrase;
            }
            return result;
        }
    }
}
