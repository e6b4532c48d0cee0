using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;

namespace GitPolpenLibrary.Managers
{
    public class Subscription
    {
        public string Key { get; set; }
        public string Description { get; set; }
    }

    public class ConsoleCredentials
    {
        public string AccountName { get; set; }
        public bool Valid { get; set; }
        public List<Subscription> Subscriptions { get; set; } = new List<Subscription>();
    }

    /// <summary>
    /// The account logged in to the provisioning console of the current environment.
    /// </summary>
    public static class ConsoleCredentialsManager
    {
        public static ConsoleCredentials Credentials { get; private set; }

        public static bool AreCredentialsValid => Credentials != null && Credentials.Valid;

        /// <summary>
        /// Logs in to the console; a refused login or an unreachable console throws a WebException.
        /// </summary>
        public static ConsoleCredentials Login(string accountName, string password)
        {
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var answer = client.UploadString(ConfigManager.ProvisioningUrl + "/login",
                    JsonConvert.SerializeObject(new { AccountName = accountName, Password = password }));
                var credentials = JsonConvert.DeserializeObject<ConsoleCredentials>(answer);
                credentials.AccountName = accountName;
                credentials.Valid = true;
                return Credentials = credentials;
            }
        }

        public static void Logout()
        {
            Credentials = null;
        }
    }
}
