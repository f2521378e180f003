/*
 * Checks an email and password against a fixed login web service and reports the outcome as a
 * single bool.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using CalbeVio.Models;

namespace CalbeVio.Helper
{
    public class LoginRestClient<T>
    {
       
        private const string LoginWebServiceUrl = "https://reqres.in/api/login";
        /// <summary>
        /// Builds the JSON body from UserLoginCredentials, posts it, and returns true only for a
        /// success status code.
        /// </summary>
        public async Task<bool> checkLogin(string email, string password)
        {
            // A new HttpClient is created for each call and is disposed in the finally block on
            // every path.
            HttpClient httpClient = new HttpClient();
            try
            {
                Uri checkurl = new Uri(LoginWebServiceUrl);
                var data = new UserLoginCredentials
                {
                    email = email,
                    password = password
                    
                };
                var strdata = JsonConvert.SerializeObject(data);
                var content = new StringContent(strdata, Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = await httpClient.PostAsync(checkurl, content))
                {
                    var responseContent = await response.Content.ReadAsStreamAsync();
                    // Success means a 2xx status. The response body plays no part in the result.
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                httpClient.Dispose();
            }
        }
    }
}
