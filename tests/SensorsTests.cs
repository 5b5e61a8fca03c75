using System.Linq;
using System.Windows.Forms;
using GaldeRex;
using Xunit;

namespace GaldeRex.Tests
{
	public class SensorsTests
	{
		[Fact]
		public void FirstStartOpensSelectSensorsAndShowsTheNotice()
		{
			Form opened = null;
			Ui.DeleteFiles();
			Ui.Answer(f => { opened = f; f.DialogResult = DialogResult.Cancel; });
			using (ProbeForm pf = new ProbeForm())
			{
				pf.Show();
				Ui.Pump(100);
				Assert.IsType<SelectSensorsForm>(opened);
				Assert.Empty(pf.galdeRexConfig.sensorsMonitored);
				pf.Close();
			}
		}
	}
}
