using System.Security.Cryptography;

/// <summary>
/// Receives the session request together with its channel information.
/// </summary>
internal interface ISessionHandler
{
	void HandleSession(SessionRequest request, ChannelInfo channel);
}
