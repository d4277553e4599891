using System;
using System.Security.Cryptography;

/// <summary>
/// Send and receive each have their own queue, hash and timeout policy. Never use one direction's
/// object for the other.
/// </summary>
internal interface ISecureChannel : IDisposable
{
	void AddDataHandler(EventHandler<DataReceivedEventArgs> handler);
	void RemoveDataHandler(EventHandler<DataReceivedEventArgs> handler);
	string GetName();
	byte[] GetSessionKey();
	void SendPacket(IMessageVisitor message, CipherParams cipher);
	void Flush();
	OutboundChannel GetSendQueue();
	OutboundChannel GetReceiveQueue();
	HashAlgorithm GetSendHash();
	HashAlgorithm GetReceiveHash();
	TimeoutPolicy GetSendPolicy();
	TimeoutPolicy GetReceivePolicy();
}
