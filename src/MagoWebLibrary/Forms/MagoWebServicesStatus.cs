using System;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using GitPolpenLibrary.UserControls;

namespace MagoWebLibrary.Forms
{
    /// <summary>
    /// The services whose names start with MagoWeb and their status, refreshed while it is open.
    /// </summary>
    public class MagoWebServicesStatus : DialogForm
    {
        private readonly ListBox _services;
        private readonly Timer _timer = new Timer { Interval = 2000 };

        public MagoWebServicesStatus() : base("MagoWeb services status")
        {
            _services = AddRow("Services", new ListBox { Name = "lstServices", Height = 220 });
            _timer.Tick += (sender, e) => RefreshStatus();
            FormClosed += (sender, e) => _timer.Dispose();
            RefreshStatus();
            _timer.Start();
        }

        private void RefreshStatus()
        {
            _services.Items.Clear();
            try
            {
                foreach (var service in ServiceController.GetServices().Where(s => s.ServiceName.StartsWith("MagoWeb")))
                {
                    _services.Items.Add($"{service.ServiceName}: {service.Status}");
                }
            }
            catch (Exception ex)
            {
                _services.Items.Add("The service manager can't be reached: " + ex.Message);
            }
        }
    }
}
