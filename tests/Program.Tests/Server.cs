extern alias server;
using System;
using ServerStandIn = server::ServerStandIn;

/// <summary>
/// One server stand-in for the test run; the program is pointed at it and message boxes answer OK.
/// </summary>
internal static class Server
{
	internal static readonly ServerStandIn Instance = Start();

	private static ServerStandIn Start()
	{
		ServerStandIn server = new ServerStandIn(18765);
		Environment.SetEnvironmentVariable("UPGRADE_SERVER", server.Address);
		Environment.SetEnvironmentVariable("MESSAGE_ANSWER", "ok");
		return server;
	}
}
