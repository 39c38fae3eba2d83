/*
 * Posts a single report as a JSON object to the general reports endpoint. It maps the reply into a
 * result holding a connection flag, an error text and the parsed data summary.
 */
using CefSharp.Wpf.Example.Extensions;
using CefSharp.Wpf.Example.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace CefSharp.Wpf.Example.Helpers
{
    public static class ServerReportSender
    {
        /// <summary>
        /// Same flow as ServerMelverenReportSender, but sends one report object to the reports URL.
        /// </summary>
        public static async Task<ServerReportResult> Send(ServerReport serverReport)
        {
            ServerReportResult result = new ServerReportResult();
            // The connection check comes first, so an offline send makes no request and returns a
            // fixed message.
            if (!InternetChecker.IsInternetAvaliable())
            {
                result.IsConnectionSuccess = false;
                result.ConnectionError = "Network connection is unavailable";
                return result;
            }

            // Create the json string from the incoming object
            string json = JsonConvert.SerializeObject(serverReport);


            // Post the json to the server and return the output
            HttpResponseMessage responseMessage = await ServerSender.Post(AppUrl.UrlReports, json, "application/json");
            // Any HTTP status outside 2xx counts as a connection failure, including the 500 that
            // ServerSender.Post builds from an exception.
            result.IsConnectionSuccess = responseMessage.IsSuccessStatusCode;
            if (result.IsConnectionSuccess)
            {
                if (responseMessage.Content != null)
                {
                    string content = await responseMessage.Content.ReadAsStringAsync();
                    ServerReportDataResult serverReportDataResult;
                    serverReportDataResult = null;
                    content.TryParseJson<ServerReportDataResult>(out serverReportDataResult);
                    result.ServerReportDataResult = serverReportDataResult;
                }
            }
            else
            {
                // The reason phrase becomes the error text. For a caught exception, it carries
                // that exception's message.
                result.ConnectionError = responseMessage.ReasonPhrase;
            }
            return result;
        }
    }
}
