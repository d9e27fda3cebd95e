using DalroTia.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace DalroTia.RestClients
{
    /// <summary>
    /// HTTP plumbing shared by the REST clients: JSON bodies with camelCase names, HTTP Basic
    /// authentication with the credentials stored at login or registration, and the reply wrapped
    /// in a ResponseMessageObject. Network failures reach the caller as exceptions.
    /// </summary>
    public abstract class BaseRestClient
    {
        private static readonly HttpClient httpClient = new HttpClient();
        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        protected Task<ResponseMessageObject> GetAsync<T>(string url)
            => SendAsync<T>(HttpMethod.Get, url, null);

        protected Task<ResponseMessageObject> PostAsync<T>(string url, object body = null)
            => SendAsync<T>(HttpMethod.Post, url, body);

        protected Task<ResponseMessageObject> PutAsync<T>(string url, object body = null)
            => SendAsync<T>(HttpMethod.Put, url, body);

        protected Task<ResponseMessageObject> DeleteAsync<T>(string url)
            => SendAsync<T>(HttpMethod.Delete, url, null);

        /// <summary>
        /// Sends the picture as multipart form data (a "file" part named after the local path and
        /// a "folderName" field); the reply is the stored photo reference. The stream is not
        /// disposed here.
        /// </summary>
        public Task<ResponseMessageObject> UploadImage(Stream mediaFile, string path, string folderName)
        {
            var content = new MultipartFormDataContent
            {
                { new StringContent(folderName ?? string.Empty), "folderName" },
                { new StreamContent(mediaFile), "file", Path.GetFileName(path) }
            };
            return SendAsync<string>(HttpMethod.Post, ApiConfig.uploadPhoto, content);
        }

        private async Task<ResponseMessageObject> SendAsync<T>(HttpMethod method, string url, object body)
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                if (!string.IsNullOrEmpty(Settings._userNameAuth))
                {
                    var credentials = Encoding.UTF8.GetBytes(Settings._userNameAuth + ":" + Settings._passwordAuth);
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentials));
                }
                if (body is HttpContent httpContent)
                {
                    request.Content = httpContent;
                }
                else if (body != null)
                {
                    var json = JsonConvert.SerializeObject(body, jsonSettings);
                    request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                }

                using (var response = await httpClient.SendAsync(request))
                {
                    var text = await response.Content.ReadAsStringAsync();
                    var result = new ResponseMessageObject { StatusCode = response.StatusCode };
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        result.MyObject = string.IsNullOrEmpty(text)
                            ? null : JsonConvert.DeserializeObject<T>(text, jsonSettings);
                    }
                    else
                    {
                        // Never null, so callers can show or throw it.
                        result.MyObject = string.IsNullOrEmpty(text)
                            ? response.ReasonPhrase ?? response.StatusCode.ToString() : text;
                    }
                    return result;
                }
            }
        }
    }
}
