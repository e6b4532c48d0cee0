using System.Collections.Generic;
using System.Windows.Forms;
using GitPolpenLibrary.UserControls;
using PolpenBase.Managers;
using PolpenBase.Models;

namespace MagoWebLibrary.Forms
{
    /// <summary>
    /// Edits the parameters of the workspace; OK writes them to its parameters file.
    /// </summary>
    public class ConfigureMagoWeb : DialogForm
    {
        private readonly MagoWebParametersModel _parameters;
        private readonly string _workspaceFolder;
        private readonly List<TextBox> _values = new List<TextBox>();

        public ConfigureMagoWeb(MagoWebParametersModel parameters, string workspaceFolder) : base("MagoWeb parameters")
        {
            _parameters = parameters;
            _workspaceFolder = workspaceFolder;
            foreach (var parameter in parameters.MagoWebParameters)
            {
                _values.Add(AddRow(parameter.Name, new TextBox { Name = parameter.Name, Text = parameter.Value }));
            }
        }

        protected override bool Accept()
        {
            for (var i = 0; i < _values.Count; i++)
            {
                _parameters.MagoWebParameters[i].Value = _values[i].Text;
            }
            return new MagoWebConfigManager(_workspaceFolder, "release").GenerateConfigFiles(_parameters, true);
        }
    }
}
