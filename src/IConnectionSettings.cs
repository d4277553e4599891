using System;
using System.Collections.Generic;
using System.Security.Cryptography;

internal interface IConnectionSettings
{
	IDictionary<string, ConfigValue> GetHeaders();
	System.Text.Encoding GetEncoding();
	/// <summary>
	/// The timeout is in whole seconds, unlike the TimeSpan keep-alive interval below.
	/// </summary>
	int GetTimeoutSeconds();
	TimeSpan GetKeepAliveInterval();
	void AddProgressHandler(EventHandler<ProgressEventArgs> handler);
	void RemoveProgressHandler(EventHandler<ProgressEventArgs> handler);
}
