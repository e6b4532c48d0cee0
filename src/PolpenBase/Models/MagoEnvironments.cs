using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace PolpenBase.Models
{
    public class MagoEnvironment
    {
        /// <summary>
        /// The name shown in the environment combo.
        /// </summary>
        public string EnvironmentName { get; set; }
        /// <summary>
        /// The key saved in the settings.
        /// </summary>
        public string Environment { get; set; }
        public string ProvisioningUrl { get; set; }
    }

    /// <summary>
    /// The environments listed in environments.json beside the executable.
    /// </summary>
    public static class MagoEnvironments
    {
        public static List<MagoEnvironment> Environments { get; } = Load();

        /// <summary>
        /// Finds an environment by its key or its name, ignoring case; null when none matches.
        /// </summary>
        public static MagoEnvironment GetEnvironment(string environment)
        {
            return Environments.FirstOrDefault(e =>
                string.Compare(e.Environment, environment, StringComparison.InvariantCultureIgnoreCase) == 0 ||
                string.Compare(e.EnvironmentName, environment, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        private static List<MagoEnvironment> Load()
        {
            var fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "environments.json");
            return File.Exists(fileName)
                ? JsonConvert.DeserializeObject<List<MagoEnvironment>>(File.ReadAllText(fileName))
                : new List<MagoEnvironment>();
        }
    }
}
