using System.IO;
using Xunit;

namespace MagoWebInstaller.Tests
{
    public class StartTests : WindowTest
    {
        [Fact]
        public void FirstStartChecksPrerequisitesOnceAndOpensInNone()
        {
            Start();

            Assert.Matches(@"^MagoWeb Installer v\d+\.\d+\.\d+\.\d+$", Form.Text);
            Assert.Contains("scoop is installed", Log);
            Assert.Contains("elevated", Log);
            Assert.True(Find<MaterialSkin.Controls.MaterialRaisedButton>("BtnAddExisting").Visible);
            Assert.False(Find<GitPolpenLibrary.UserControls.EnhancedGroupBox>("gbProvisioning").Visible);
            Assert.True(Settings.PrerequisiteAlreadyChecked);

            Close();
            Start();
            Assert.DoesNotContain("scoop is installed", Log);
        }
    }
}
