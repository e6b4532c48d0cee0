using System.Linq;
using System.Windows.Forms;
using GitPolpenLibrary.Managers;
using GitPolpenLibrary.UserControls;
using PolpenBase.Managers;
using PolpenBase.Models;

namespace MagoWebLibrary.Forms
{
    /// <summary>
    /// The subscriptions the console gives the logged-in account; OK keeps the checked keys in the
    /// Subscriptions parameter and writes the parameters file.
    /// </summary>
    public class ManageSubscriptionsWeb : DialogForm
    {
        private const string SubscriptionsParameter = "Subscriptions";
        private readonly MagoWebParametersModel _parameters;
        private readonly string _workspaceFolder;
        private readonly CheckedListBox _subscriptions;

        public ManageSubscriptionsWeb(MagoWebParametersModel parameters, string workspaceFolder) : base("Manage subscriptions")
        {
            _parameters = parameters;
            _workspaceFolder = workspaceFolder;
            _subscriptions = AddRow("Subscriptions of " + ConsoleCredentialsManager.Credentials.AccountName,
                new CheckedListBox { Name = "lstSubscriptions", Height = 200, CheckOnClick = true, DisplayMember = nameof(Subscription.Description) });

            var chosen = (FindSubscriptionsParameter()?.Value ?? "").Split(',');
            foreach (var subscription in ConsoleCredentialsManager.Credentials.Subscriptions)
            {
                _subscriptions.Items.Add(subscription, chosen.Contains(subscription.Key));
            }
        }

        private MagoWebParameter FindSubscriptionsParameter()
        {
            return _parameters.MagoWebParameters.Find(p => p.Name == SubscriptionsParameter);
        }

        protected override bool Accept()
        {
            var parameter = FindSubscriptionsParameter();
            if (parameter == null)
            {
                parameter = new MagoWebParameter { Name = SubscriptionsParameter };
                _parameters.MagoWebParameters.Add(parameter);
            }
            parameter.Value = string.Join(",", _subscriptions.CheckedItems.Cast<Subscription>().Select(s => s.Key));
            return new MagoWebConfigManager(_workspaceFolder, "release").GenerateConfigFiles(_parameters, true);
        }
    }
}
