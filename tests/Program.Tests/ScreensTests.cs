using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[Collection("device")]
public class ScreensTests
{
	[Fact]
	public void PortPickerReturnsClickedPort()
	{
		// The picker lists the ports sorted, so ttyUSB1 comes first. The protected OnCellClick is
		// called through reflection to click row 1.
		using (ItemPickerForm picker = new ItemPickerForm(new List<string> { "/dev/ttyUSB9", "/dev/ttyUSB1" }))
		{
			picker.Show();
			DataGridView grid = (DataGridView)picker.Controls[StringLookup.GetString(-1377276774)];
			Assert.Equal("/dev/ttyUSB1", grid[0, 0].Value);
			typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 1) });
			Assert.Equal("/dev/ttyUSB9", picker.GetSelected());
			Assert.Equal(DialogResult.OK, picker.DialogResult);
		}
	}

	[Fact]
	public void UpdateDialogSavesInstallerFromServer()
	{
		string installer = Path.Combine(Path.GetTempPath(), StringLookup.GetString(-1377268933));
		File.Delete(installer);
		DataSet software = new DataSet();
		software.ReadXml(new System.Net.WebClient().OpenRead(Server.Instance.Address + "software"));
		using (UpdateDialog dialog = new UpdateDialog(software, AppPaths.ProductKind.RFEWIN_SOFTWARE))
		{
			dialog.Show();
			((Button)dialog.Controls[StringLookup.GetString(-1377268162)]).PerformClick();
		}
		// The button click must have saved the server's download reply, installer for plus the
		// requested name, to the temp path.
		Assert.Equal("installer for " + StringLookup.GetString(-1377268784) + StringLookup.GetString(-1377268966), File.ReadAllText(installer));
	}

	[Fact]
	public void TranslateFollowsSavedLanguageAndFallsBack()
	{
		string key = StringLookup.GetString(-1377280054);
		// German is saved, then the in-memory choice is reset, so the translation after Initialize
		// must come from the saved file.
		Localizer.SetCurrent(Localizer.Language.GERMAN);
		Localizer.SaveLanguage();
		Localizer.SetCurrent(Localizer.Language.UNKNOWN);
		Localizer.Initialize();
		Assert.Equal(key + StringLookup.GetString(-1377281561) + StringLookup.GetString(-1377269855), Localizer.Translate(key));
		// Writing -1 as the saved language makes Initialize fall back to English.
		File.WriteAllText(Path.Combine(AppPaths.GetDataFolder(), StringLookup.GetString(-1377269780)), "-1");
		Localizer.Initialize();
		Assert.Equal(Localizer.Language.ENGLISH, Localizer.GetCurrent());
		Assert.Equal(key + StringLookup.GetString(-1377281561) + StringLookup.GetString(-1377269795), Localizer.Translate(key));
	}
}
