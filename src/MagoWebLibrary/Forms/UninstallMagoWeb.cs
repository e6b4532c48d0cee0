using System.Windows.Forms;
using GitPolpenLibrary.UserControls;

namespace MagoWebLibrary.Forms
{
    /// <summary>
    /// Asks whether PostgreSQL and RabbitMQ go together with MagoWeb.
    /// </summary>
    public class UninstallMagoWeb : DialogForm
    {
        private readonly CheckBox _uninstallPostgres;
        private readonly CheckBox _uninstallRabbit;

        public bool UninstallPostgres => _uninstallPostgres.Checked;
        public bool UninstallRabbit => _uninstallRabbit.Checked;

        public UninstallMagoWeb() : base("Uninstall MagoWeb")
        {
            _uninstallPostgres = AddRow(null, new CheckBox { Name = "chkUninstallPostgres", Text = "Uninstall PostgreSQL too" });
            _uninstallRabbit = AddRow(null, new CheckBox { Name = "chkUninstallRabbit", Text = "Uninstall RabbitMQ too" });
        }
    }
}
