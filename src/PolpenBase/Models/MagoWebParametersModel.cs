using System.Collections.Generic;

namespace PolpenBase.Models
{
    public class MagoWebParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// The parameters of a MagoWeb installation, as its parameters file holds them.
    /// </summary>
    public class MagoWebParametersModel
    {
        public List<MagoWebParameter> MagoWebParameters { get; set; } = new List<MagoWebParameter>();
    }
}
