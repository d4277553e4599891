/*
 * Runs the program's server calls against the shared Server.Instance, whose address reaches the
 * program through the UPGRADE_SERVER variable. Tests flip properties on that instance and check
 * that status, catalogue, offline-file, licence and report calls follow them. The class sits in
 * the "device" xUnit collection, so it never runs in parallel with WizardTests, which also changes
 * that instance and the process environment.
 */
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
		// Blocked lives on the one shared server, so each step sets it explicitly instead of
		// relying on what an earlier test left.
		Server.Instance.Blocked = false;
		Assert.True(AppPaths.CheckStatus(out string message));
		Assert.Contains(AppPaths.GetMachineId(), message);
		Assert.True(AppPaths.IsUpgradeAvailable());
		Assert.True(AppPaths.IsLicensingEnabled());
		Assert.False(AppPaths.IsBlocked());
		// Flipping Blocked between two CheckStatus calls shows that IsBlocked follows the latest
		// server answer, not the first one.
		Server.Instance.Blocked = true;
		Assert.True(AppPaths.CheckStatus(out message));
		Assert.True(AppPaths.IsBlocked());
		Server.Instance.Blocked = false;
		Assert.True(AppPaths.CheckToolUpdate(out message));
		// Port 1 on loopback refuses the connection, so CheckStatus must report failure; the
		// finally restores the address for later tests in the collection.
		Environment.SetEnvironmentVariable("UPGRADE_SERVER", "http://127.0.0.1:1/");
		try
		{
			Assert.False(AppPaths.CheckStatus(out message));
		}
		finally
		{
			Environment.SetEnvironmentVariable("UPGRADE_SERVER", Server.Instance.Address);
		}
	}

	[Fact]
	public void CatalogueFillsTheNotesPageData()
	{
		// Offline mode is static state, so it is cleared before asking for the catalogue.
		AppPaths.SetOffline(false);
		DataSet data = new DataSet();
		// Asking with current version 03.45 yields release 03.46 in the table, with its encoded
		// notes and the matching firmware image cached in AppPaths.Assets.
		Assert.True(AppPaths.LoadCatalogue(data, StringLookup.GetString(-1377278723), "03.45"));
		DataRow row = data.Tables[StringLookup.GetString(-1377281201)].Rows[0];
		Assert.Equal("03.46", row[StringLookup.GetString(-1377281040)]);
		Assert.StartsWith("Changes in 03.46", AppPaths.DecodeMessage((string)row[StringLookup.GetString(-1377281101)]));
		Assert.Equal(server::ServerStandIn.Firmware("03.46"), AppPaths.Assets.FirmwareImage);
		Assert.NotNull(AppPaths.Assets.Picture);
	}

	[Fact]
	public void OfflineFileIsCheckedBeforeItIsAccepted()
	{
		string corrupt = Path.GetTempFileName();
		// A file of 600 zero bytes holds no valid image and must be refused.
		File.WriteAllBytes(corrupt, new byte[600]);
		Assert.False(AppPaths.LoadOfflineFile(corrupt));
		string image = Path.Combine(Path.GetTempPath(), "03.47.bin");
		File.WriteAllBytes(image, server::ServerStandIn.Firmware("03.47"));
		Assert.True(AppPaths.LoadOfflineFile(image));
		Assert.Equal(File.ReadAllBytes(image), AppPaths.Assets.FirmwareImage);
	}

	[Fact]
	public void LicenceStoreRefusesActivationAndReportStoreKeepsRequest()
	{
		string machineCode = CryptoUtil.hew();
		// The licence store refuses activation: it returns false, records STATUS_NOT_AUTHORIZED
		// for TakeResult and leaves the answer stream empty.
		Assert.False(DiagnosticReporter.TransformStreamKeyed(null, out MemoryStream answer, machineCode + "-KEY", false, false, true, false));
		Assert.Equal(DiagnosticReporter.StoreResult.STATUS_NOT_AUTHORIZED, DiagnosticReporter.TakeResult());
		Assert.Equal(0, answer.Length);
		Assert.True(DiagnosticReporter.ShowReportDialog("request " + machineCode, "ABCD-EFGH-IJKL-MN", null));
		// The report store keeps the request; the server's Reports dictionary maps the request
		// text to the UTF-8 bytes of the key and is read under a lock on itself.
		lock (Server.Instance.Reports)
		{
			Assert.Equal("ABCD-EFGH-IJKL-MN", System.Text.Encoding.UTF8.GetString(Server.Instance.Reports["request " + machineCode]));
		}
		// The queued messages come out in order: first the one for the refused key, then the one
		// ending "stored".
		Assert.StartsWith(machineCode + "-KEY", DiagnosticReporter.DequeueMessage());
		Assert.EndsWith("stored", DiagnosticReporter.DequeueMessage());
	}
}
