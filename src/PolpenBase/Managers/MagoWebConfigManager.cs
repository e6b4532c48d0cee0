using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PolpenBase.Models;
using PolpenBase.Utils;

namespace PolpenBase.Managers
{
    /// <summary>
    /// Reads and writes the parameters file of a workspace configuration, a flat JSON object of
    /// parameter name to value.
    /// </summary>
    public class MagoWebConfigManager
    {
        private readonly string _workspaceFolder;
        private readonly string _parametersFileName;

        public MagoWebConfigManager(string workspaceFolder, string configuration)
        {
            _workspaceFolder = workspaceFolder;
            _parametersFileName = MagoWebPathFinder.GetAppSettingsFileFullPath(workspaceFolder, configuration);
        }

        /// <summary>
        /// The values of the parameters file, or the defaults when there is none yet.
        /// </summary>
        public MagoWebParametersModel GetMagoWebParameters()
        {
            var values = File.Exists(_parametersFileName)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_parametersFileName))
                : new Dictionary<string, string>
                {
                    { MagoWebConsts.magoWebHost, "localhost" },
                    { MagoWebConsts.magoWebSecure, "false" },
                    { MagoWebConsts.magoWebHttpPort, "5000" },
                    { MagoWebConsts.magoWebHttpsPort, "5001" },
                    { MagoWebConsts.grafanaPort, "3000" },
                    { MagoWebConsts.logFolderName, Path.Combine(_workspaceFolder, "Logs") },
                    { MagoWebConsts.storageFolderName, Path.Combine(_workspaceFolder, "Storage") }
                };
            return new MagoWebParametersModel
            {
                MagoWebParameters = values.Select(v => new MagoWebParameter { Name = v.Key, Value = v.Value }).ToList()
            };
        }

        /// <summary>
        /// Writes the parameters file; an existing one is replaced only when forced.
        /// </summary>
        public bool GenerateConfigFiles(MagoWebParametersModel parameters, bool force)
        {
            if (File.Exists(_parametersFileName) && !force)
            {
                return false;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(_parametersFileName));
            var values = parameters.MagoWebParameters.ToDictionary(p => p.Name, p => p.Value);
            File.WriteAllText(_parametersFileName, JsonConvert.SerializeObject(values, Formatting.Indented));
            return true;
        }
    }
}
