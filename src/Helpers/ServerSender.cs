/*
 * Posts a JSON string as UTF-8 content with a new HttpClient per call, and returns the response
 * instead of throwing when the send fails.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace CefSharp.Wpf.Example.Helpers
{
    public static class ServerSender
    {
        public static async Task<HttpResponseMessage> Post(string url, string json, string contentType = @"application/json")
        {
            using (HttpClient httpClient = new HttpClient())
            {
                StringContent content = new StringContent(json, Encoding.UTF8, contentType);
                HttpResponseMessage responseMessage = null;
                try
                {
                    // PostAsync reads the whole body before completing, so the response stays
                    // readable after the client is disposed on return.
                    responseMessage = await httpClient.PostAsync(url, content);
                }
                catch(Exception exception)
                {
                    if(responseMessage == null)
                    {
                        responseMessage = new HttpResponseMessage();
                    }

                    responseMessage.StatusCode = HttpStatusCode.InternalServerError;
                    // The inner exception's message is preferred when present, and CR LF pairs are
                    // removed to keep the reason phrase on one line.
                    string exceptionMessage = (exception.InnerException ?? exception).Message.Replace("\r\n", string.Empty);
                    responseMessage.ReasonPhrase = $"RestHttpClient.SendRequest failed: {exceptionMessage}";
                }
                return responseMessage;
            }
        }
    }
}
