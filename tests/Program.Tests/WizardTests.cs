/*
 * Opens DeviceUpgradeForm in each start mode, with Server.Instance and a DeviceSimulator running,
 * and checks which page shows after one click. It also checks that FirmwareUpdater refuses a
 * damaged image. The class shares the "device" collection with ServicesTests, so the two never run
 * together.
 */
extern alias device;
extern alias server;
using System.Windows.Forms;
using Xunit;
using DeviceSimulator = device::DeviceSimulator;

[Collection("device")]
public class WizardTests
{
	/// <summary>
	/// Shows the form, lets DoEvents handle pending messages, clicks the button found under a fixed
	/// key, and reports whether the control under the given page key is then visible.
	/// </summary>
	private static bool Reaches(DeviceUpgradeForm.StartMode mode, int page)
	{
		using (DeviceUpgradeForm form = new DeviceUpgradeForm(System.IO.Path.GetTempFileName()))
		{
			form.SetStartMode(mode);
			Assert.True(form.TryInitialize());
			form.Show();
			Application.DoEvents();
			((Button)form.Controls[StringLookup.GetString(-1377282253)]).PerformClick();
			bool shown = form.Controls[StringLookup.GetString(page)].Visible;
			form.Close();
			return shown;
		}
	}

	[Fact]
	public void EachStartModeReachesItsFirstPage()
	{
		Server.Instance.Licensing = true;
		using (new DeviceSimulator())
		{
			Assert.True(Reaches(DeviceUpgradeForm.StartMode.STANDARD, -1377282269));
			Assert.True(Reaches(DeviceUpgradeForm.StartMode.LICENSE, -1377285962));
			Assert.True(Reaches(DeviceUpgradeForm.StartMode.MANUAL, -1377286125));
			Assert.True(Reaches(DeviceUpgradeForm.StartMode.OFFLINE, -1377285261));
		}
	}

	[Fact]
	public void FirmwareWithoutHeaderEndIsRefused()
	{
		byte[] image = server::ServerStandIn.Firmware("03.46");
		// Overwrites the byte 2049 + 14 places before the end; LoadImage must refuse the image and
		// leave IsVerified false.
		image[image.Length - 2049 - 14] = (byte)'X';
		Assert.False(FirmwareUpdater.LoadImage(image, true));
		Assert.False(FirmwareUpdater.IsVerified());
	}
}
