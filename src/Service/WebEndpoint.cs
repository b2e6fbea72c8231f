namespace Service
{
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// The services' one HTTP helper: sends the request and returns the response body. A failed
    /// request or a status other than success throws.
    /// </summary>
    public static class WebEndpoint
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// GET unless another method is given. A body is sent as JSON, or as a form when isJson is
        /// false.
        /// </summary>
        public static async Task<string> GetWebRequest(string url, string method = null, string body = null, bool isJson = true)
        {
            var request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
            if (body != null)
            {
                request.Content = new StringContent(body, Encoding.UTF8, isJson ? "application/json" : "application/x-www-form-urlencoded");
            }

            using (var response = await Client.SendAsync(request))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }
    }
}
