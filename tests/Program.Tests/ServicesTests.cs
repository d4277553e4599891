extern alias server;
using System;
using System.Data;
using System.IO;
using Xunit;

[Collection("device")]
public class ServicesTests
{
	[Fact]
	public void StartupCheckReadsServerAnswer()
	{
		Server.Instance.Blocked = false;
		Assert.True(AppPaths.dxo(out string message));
		Assert.Contains(AppPaths.dvg(), message);
		Assert.True(AppPaths.dxa());
		Assert.True(AppPaths.dxc());
		Assert.False(AppPaths.dxe());
		Server.Instance.Blocked = true;
		Assert.True(AppPaths.dxo(out message));
		Assert.True(AppPaths.dxe());
		Server.Instance.Blocked = false;
		Assert.True(AppPaths.dxr(out message));
		Environment.SetEnvironmentVariable("UPGRADE_SERVER", "http://127.0.0.1:1/");
		try
		{
			Assert.False(AppPaths.dxo(out message));
		}
		finally
		{
			Environment.SetEnvironmentVariable("UPGRADE_SERVER", Server.Instance.Address);
		}
	}

	[Fact]
	public void CatalogueFillsTheNotesPageData()
	{
		AppPaths.dwy(false);
		DataSet data = new DataSet();
		Assert.True(AppPaths.dxn(data, StringLookup.GetString(-1377278723), "03.45"));
		DataRow row = data.Tables[StringLookup.GetString(-1377281201)].Rows[0];
		Assert.Equal("03.46", row[StringLookup.GetString(-1377281040)]);
		Assert.StartsWith("Changes in 03.46", AppPaths.dxs((string)row[StringLookup.GetString(-1377281101)]));
		Assert.Equal(server::ServerStandIn.Firmware("03.46"), AppPaths.Assets.dzy);
		Assert.NotNull(AppPaths.Assets.dzx);
	}

	[Fact]
	public void OfflineFileIsCheckedBeforeItIsAccepted()
	{
		string corrupt = Path.GetTempFileName();
		File.WriteAllBytes(corrupt, new byte[600]);
		Assert.False(AppPaths.dxq(corrupt));
		string image = Path.Combine(Path.GetTempPath(), "03.47.bin");
		File.WriteAllBytes(image, server::ServerStandIn.Firmware("03.47"));
		Assert.True(AppPaths.dxq(image));
		Assert.Equal(File.ReadAllBytes(image), AppPaths.Assets.dzy);
	}

	[Fact]
	public void LicenceStoreRefusesActivationAndReportStoreKeepsRequest()
	{
		string machineCode = CryptoUtil.hew();
		Assert.False(DiagnosticReporter.TransformStreamKeyed(null, out MemoryStream answer, machineCode + "-KEY", false, false, true, false));
		Assert.Equal(DiagnosticReporter.StoreResult.STATUS_NOT_AUTHORIZED, DiagnosticReporter.TakeResult());
		Assert.Equal(0, answer.Length);
		Assert.True(DiagnosticReporter.ShowReportDialog("request " + machineCode, "ABCD-EFGH-IJKL-MN", null));
		lock (Server.Instance.Reports)
		{
			Assert.Equal("ABCD-EFGH-IJKL-MN", System.Text.Encoding.UTF8.GetString(Server.Instance.Reports["request " + machineCode]));
		}
		Assert.StartsWith(machineCode + "-KEY", DiagnosticReporter.DequeueMessage());
		Assert.EndsWith("stored", DiagnosticReporter.DequeueMessage());
	}
}
