/*
 * Finds which of the allowed device names appear among the machine's registered devices, offers a
 * few platform probes, and carries the class's event plumbing. Discovery begins in RefreshNames.
 * It refreshes the port names first, then either takes the allowed list as is or walks a
 * machine-wide registry key to rebuild foundNames. Every event has an add and a remove method that
 * swap its handler field with a compare-and-exchange retry loop, plus a raise method that calls
 * the handlers synchronously when any are attached. Notifications raised before anyone subscribes
 * can wait in a small queue, and the first subscriber receives them in order. Simple accessors
 * expose the session objects and the running, paused and retry flags, which other methods read.
 */
using System;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Threading;
using Microsoft.Win32;

internal sealed partial class Analyzer : IDisposable
{
	/// <summary>
	/// Writes diagnostics only and changes no fields. It logs how many subkeys the key has, logs
	/// one value for every subkey it can open, and logs up to four more values for subkeys whose
	/// first value contains a marker substring.
	/// </summary>
	public void ScanRegistry()
	{
		using RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(StringLookup.GetString(-1377236311), RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys);
		if (registryKey == null)
		{
			return;
		}
		string[] subKeyNames = registryKey.GetSubKeyNames();
		string caption = StringLookup.GetString(-1377236219);
		int count = subKeyNames.Length;
		LogMessage(caption + count.ToString(), false);
		string[] array = subKeyNames;
		foreach (string name in array)
		{
			// Each subkey gets its own try, so one unreadable entry does not end the scan. A
			// permission failure is skipped without a message, and any other exception is logged
			// as full exception text before the loop moves on.
			try
			{
				// Query-only rights are enough here, because only values are read and no deeper
				// key is opened.
				using RegistryKey deviceKey = registryKey.OpenSubKey(name, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues);
				LogMessage(StringLookup.GetString(-1377236165) + name, false);
				if (deviceKey == null)
				{
					continue;
				}
				string text = deviceKey.GetValue(StringLookup.GetString(-1377236142)).ToString();
				LogMessage(StringLookup.GetString(-1377236157) + text, false);
				// Subkeys whose value lacks the marker substring stop here, after only that one
				// value has been logged.
				if (!text.Contains(StringLookup.GetString(-1377236099)))
				{
					continue;
				}
				// This value is optional and is logged only when it is present.
				object value = deviceKey.GetValue(StringLookup.GetString(-1377236114));
				if (value != null)
				{
					LogMessage(StringLookup.GetString(-1377236096) + value.ToString(), false);
				}
				value = deviceKey.GetValue(StringLookup.GetString(-1377236049));
				LogMessage(StringLookup.GetString(-1377236005) + value.ToString(), false);
				value = deviceKey.GetValue(StringLookup.GetString(-1377235984));
				LogMessage(StringLookup.GetString(-1377235999) + value.ToString(), false);
				value = deviceKey.GetValue(StringLookup.GetString(-1377236965));
				LogMessage(StringLookup.GetString(-1377236942) + value.ToString(), false);
			}
			catch (SecurityException)
			{
			}
			catch (Exception ex)
			{
				LogMessage(ex.ToString(), false);
			}
		}
	}

	/// <summary>
	/// Does a linear, case-sensitive, exact comparison against allowedNames. Unlike
	/// ContainsFoundName it has no null guard, so allowedNames must be set before enumeration runs.
	/// </summary>
	private bool ContainsAllowedName(string name)
	{
		string[] array = allowedNames;
		foreach (string text in array)
		{
			if (text == name)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A null foundNames means nothing has been recorded yet, so it is treated as an empty list
	/// rather than an error.
	/// </summary>
	private bool ContainsFoundName(string name)
	{
		if (foundNames == null)
		{
			return false;
		}
		string[] array = foundNames;
		foreach (string text in array)
		{
			if (text == name)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsVerboseLogging()
	{
		return verboseLogging;
	}

	/// <summary>
	/// Verbose mode adds the per-entry messages in EnumerateDevices only when that call's log flag
	/// is also true. The open-failure message and the final count depend on the log flag alone.
	/// </summary>
	public void SetVerboseLogging(bool enabled)
	{
		verboseLogging = enabled;
	}

	/// <summary>
	/// Port names are refreshed before the device list is rebuilt, so both come from the same
	/// moment.
	/// </summary>
	private void RefreshNames(bool log)
	{
		RefreshPortNames();
		if (useCachedNames)
		{
			// In cached mode every allowed name counts as found without touching the registry.
			// foundNames then refers to the same array instance as allowedNames.
			foundNames = allowedNames;
		}
		else
		{
			EnumerateDevices(log);
		}
	}

	/// <summary>
	/// Returns true only if the key that EnumerateDevices reads can be opened with the same rights.
	/// Any exception, including a permission failure, yields false instead of propagating.
	/// </summary>
	public static bool CanOpenDeviceRoot()
	{
		RegistryKey registryKey = null;
		try
		{
			registryKey = Registry.LocalMachine.OpenSubKey(StringLookup.GetString(-1377236906), RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys);
		}
		catch
		{
		}
		registryKey?.Close();
		return registryKey != null;
	}

	/// <summary>
	/// Rebuilds foundNames from the registry. A subkey qualifies only if it has a certain value and
	/// a named child key, and the name read from that child key must appear in allowedNames.
	/// Example: with allowedNames {A, B} and subkeys yielding B, X, B, A in order, the list goes
	/// null, then {B}; X is not allowed, the second B is a duplicate, and A gives {B, A}, so the
	/// count logged is 2. The order follows the registry's subkey order.
	/// </summary>
	private void EnumerateDevices(bool log)
	{
		// Cleared first, so a failed open or a scan with no matches leaves null, which the helpers
		// and the final count read as none found.
		foundNames = null;
		using RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(StringLookup.GetString(-1377236906), RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys);
		if (registryKey == null)
		{
			if (log)
			{
				LogMessage(StringLookup.GetString(-1377236884), false);
			}
			return;
		}
		string[] subKeyNames = registryKey.GetSubKeyNames();
		if (verboseLogging && log)
		{
			string caption = StringLookup.GetString(-1377236809);
			int count = subKeyNames.Length;
			LogMessage(caption + count.ToString(), false);
		}
		string[] array = subKeyNames;
		foreach (string name in array)
		{
			try
			{
				// Enumerate rights are needed as well as query rights, because a child key is
				// opened under each entry.
				using RegistryKey deviceKey = registryKey.OpenSubKey(name, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys);
				if (deviceKey == null)
				{
					continue;
				}
				// Entries without this value are skipped before any child key is opened.
				object value = deviceKey.GetValue(StringLookup.GetString(-1377236782));
				if (value == null)
				{
					continue;
				}
				if (verboseLogging && log)
				{
					LogMessage(StringLookup.GetString(-1377236799) + value.ToString(), false);
				}
				// The name that is compared against allowedNames lives in this child key, not in
				// the device entry itself.
				using RegistryKey parametersKey = deviceKey.OpenSubKey(StringLookup.GetString(-1377236743), RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.QueryValues);
				if (parametersKey == null)
				{
					continue;
				}
				string text = parametersKey.GetValue(StringLookup.GetString(-1377236719)).ToString();
				// The non-short-circuit & gives the same result as && here, since both operands
				// are plain fields with no side effects.
				if (verboseLogging & log)
				{
					LogMessage(StringLookup.GetString(-1377236736) + text, false);
				}
				// The duplicate check keeps each name once, even when several registry entries
				// report the same name.
				if (ContainsAllowedName(text) && !ContainsFoundName(text))
				{
					if (verboseLogging & log)
					{
						LogMessage(text + StringLookup.GetString(-1377236676), false);
					}
					if (foundNames == null)
					{
						// The first match creates a one-element array, and continue skips the
						// resize path below.
						foundNames = new string[1] { text };
						continue;
					}
					// Array.Resize allocates a new array one slot longer and copies the old
					// entries. For example, length 2 becomes 3, and the new name goes at index 2.
					Array.Resize(ref foundNames, foundNames.Length + 1);
					foundNames[foundNames.Length - 1] = text;
				}
			}
			catch (SecurityException)
			{
			}
			catch (Exception ex)
			{
				LogMessage(ex.ToString(), false);
			}
		}
		// The count stays 0 when nothing matched, because foundNames is still null.
		long foundCount = 0L;
		if (foundNames != null)
		{
			foundCount = foundNames.Length;
		}
		if (log)
		{
			LogMessage(StringLookup.GetString(-1377236646) + foundCount.ToString(), false);
		}
	}

	/// <summary>
	/// Returns true only when the runtime reports PlatformID.Unix, so on Windows both marker checks
	/// below return false at once.
	/// </summary>
	public static bool IsUnixPlatform()
	{
		if (Environment.OSVersion.Platform == PlatformID.Unix)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads a text file and reports whether it contains one substring. The answer is cached in the
	/// static tri-state cachedMarkerOne, so the file is read at most once per process for this
	/// check. A non-Unix call returns before the cache is touched.
	/// </summary>
	public static bool HasMarkerFileOne()
	{
		if (!IsUnixPlatform())
		{
			return false;
		}
		// ScanLevel.Unknown means not checked yet. Any other value answers from the cache without
		// reading the file.
		if (cachedMarkerOne != ScanLevel.Unknown)
		{
			return cachedMarkerOne == ScanLevel.Enabled;
		}
		bool result = false;
		try
		{
			// A missing file leaves the result false, and that false is cached like any other
			// outcome.
			if (File.Exists(StringLookup.GetString(-1377236624)))
			{
				using (StreamReader streamReader = new StreamReader(StringLookup.GetString(-1377236624)))
				{
					result = streamReader.ReadToEnd().Contains(StringLookup.GetString(-1377236590));
				}
			}
		}
		catch
		{
			// Any read or open error is treated as the substring being absent.
			result = false;
		}
		finally
		{
			// This runs on every path, including after an exception, so a failed read is cached as
			// Disabled and not retried. Two concurrent first calls may both read the file, but
			// both store the same outcome.
			cachedMarkerOne = result ? ScanLevel.Enabled : ScanLevel.Disabled;
		}
		return result;
	}

	/// <summary>
	/// Same procedure as HasMarkerFileOne, using the same file and a different substring. Its
	/// answer is cached separately in cachedMarkerTwo.
	/// </summary>
	public static bool HasMarkerFileTwo()
	{
		if (!IsUnixPlatform())
		{
			return false;
		}
		if (cachedMarkerTwo != ScanLevel.Unknown)
		{
			return cachedMarkerTwo == ScanLevel.Enabled;
		}
		bool result = false;
		try
		{
			if (File.Exists(StringLookup.GetString(-1377236624)))
			{
				using (StreamReader streamReader = new StreamReader(StringLookup.GetString(-1377236624)))
				{
					result = streamReader.ReadToEnd().Contains(StringLookup.GetString(-1377236596));
				}
			}
		}
		catch
		{
			result = false;
		}
		finally
		{
			cachedMarkerTwo = result ? ScanLevel.Enabled : ScanLevel.Disabled;
		}
		return result;
	}

	public static string GetOsDisplayName()
	{
		return StringLookup.GetString(-1377278306) + GetWindowsVersionName();
	}

	/// <summary>
	/// Maps the major and minor numbers of Environment.OSVersion to a label. For example, version
	/// 6.1 takes the second case in the major-6 group, and any 10.x takes the single major-10 case
	/// whatever its minor. On .NET Framework the reported version depends on what the process is
	/// manifested for, so a newer system can report an older number here.
	/// </summary>
	public static string GetWindowsVersionName()
	{
		OperatingSystem oSVersion = Environment.OSVersion;
		// The default label covers unlisted majors such as 7 and unlisted minors such as 5.3 or
		// 6.4.
		string result = StringLookup.GetString(-1377236548);
		switch (oSVersion.Version.Major)
		{
		case 3:
			result = StringLookup.GetString(-1377236562);
			break;
		case 4:
			result = StringLookup.GetString(-1377236520);
			break;
		case 5:
			switch (oSVersion.Version.Minor)
			{
			case 0:
				result = StringLookup.GetString(-1377236491);
				break;
			case 1:
				result = StringLookup.GetString(-1377236512);
				break;
			case 2:
				result = StringLookup.GetString(-1377235439);
				break;
			}
			break;
		case 6:
			switch (oSVersion.Version.Minor)
			{
			case 0:
				result = StringLookup.GetString(-1377235444);
				break;
			case 1:
				result = StringLookup.GetString(-1377235400);
				break;
			case 2:
				result = StringLookup.GetString(-1377235416);
				break;
			case 3:
				result = StringLookup.GetString(-1377235368);
				break;
			}
			break;
		case 10:
			result = StringLookup.GetString(-1377235338);
			break;
		}
		return result;
	}

	/// <summary>
	/// Adds a handler without a lock. The loop snapshots the field, builds a combined delegate
	/// (delegates are immutable, so the snapshot is never changed), and CompareExchange installs it
	/// only if the field still holds the snapshot. If another thread changed the field in between,
	/// the loop retries with the newer value. Every Add and Remove pair below follows this pattern
	/// for its own field.
	/// </summary>
	public void AddMessageLogged(EventHandler handler)
	{
		EventHandler current = messageLoggedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref messageLoggedHandlers, value, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Delegate.Remove drops the last occurrence of the handler. Removing a handler that was never
	/// added leaves the list as it was, and removing the only handler makes the field null.
	/// </summary>
	public void RemoveMessageLogged(EventHandler handler)
	{
		EventHandler current = messageLoggedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref messageLoggedHandlers, value, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Handlers run synchronously on the calling thread, in subscription order. An exception thrown
	/// by one handler reaches the caller and stops the handlers after it.
	/// </summary>
	private void OnMessageLogged(LogEventArgs e)
	{
		if (messageLoggedHandlers != null)
		{
			messageLoggedHandlers(this, e);
		}
	}

	public void AddNotified(EventHandler handler)
	{
		EventHandler current = notifiedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref notifiedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveNotified(EventHandler handler)
	{
		EventHandler current = notifiedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref notifiedHandlers, value, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Delivers a notification, or holds it until a subscriber exists. When handlers are attached,
	/// queued messages are flushed in arrival order before the current one. When none are attached,
	/// the message is stored only while a queue exists and still has room.
	/// </summary>
	private void DispatchNotification(LogEventArgs e)
	{
		if (notifiedHandlers != null)
		{
			if (queuedMessages != null)
			{
				// The bound includes index queuedCount. The enqueue rule caps queuedCount at
				// Length - 1, so that slot always exists and is always empty, and the null check
				// skips it. Example: with Length 10, at most 9 messages fill slots 0 to 8, and the
				// loop visits 0 to 9.
				for (int i = 0; i <= queuedCount; i++)
				{
					LogEventArgs queued = queuedMessages[i];
					if (queued != null)
					{
						notifiedHandlers(this, queued);
					}
					queuedMessages[i] = null;
				}
				// After the flush the queue is gone. Nothing here recreates it, so a later message
				// raised with no subscriber is dropped.
				queuedMessages = null;
				queuedCount = 0;
			}
			notifiedHandlers(this, e);
		}
		else if (queuedMessages != null && queuedCount < queuedMessages.Length - 1)
		{
			// Keeping one slot free means a queue of length n holds at most n - 1 messages, and
			// any beyond that are silently dropped.
			queuedMessages[queuedCount] = e;
			queuedCount++;
		}
	}

	public void AddStarted(EventHandler handler)
	{
		EventHandler current = startedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref startedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveStarted(EventHandler handler)
	{
		EventHandler current = startedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref startedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnStarted(EventArgs e)
	{
		if (startedHandlers != null)
		{
			startedHandlers(this, e);
		}
	}

	public void AddStopped(EventHandler handler)
	{
		EventHandler current = stoppedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref stoppedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveStopped(EventHandler handler)
	{
		EventHandler current = stoppedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref stoppedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnStopped(EventArgs e)
	{
		if (stoppedHandlers != null)
		{
			stoppedHandlers(this, e);
		}
	}

	public void AddCompleted(EventHandler handler)
	{
		EventHandler current = completedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref completedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveCompleted(EventHandler handler)
	{
		EventHandler current = completedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref completedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnCompleted(EventArgs e)
	{
		if (completedHandlers != null)
		{
			completedHandlers(this, e);
		}
	}

	public void AddFinished(EventHandler handler)
	{
		EventHandler current = finishedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref finishedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveFinished(EventHandler handler)
	{
		EventHandler current = finishedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref finishedHandlers, value, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Before raising Finished, sends one command if a report is pending, the class is not closing
	/// and the port is open.
	/// </summary>
	private void OnFinished(EventArgs e)
	{
		if (pendingReport && !isClosing && IsPortOpen())
		{
			SendCommand(StringLookup.GetString(-1377280890));
			// The flag is cleared only after a send, so the command goes out at most once per
			// pending report. If the port is closed, the flag stays set and the next Finished
			// tries again.
			pendingReport = false;
		}
		if (finishedHandlers != null)
		{
			finishedHandlers(this, e);
		}
	}

	public void AddFailed(EventHandler handler)
	{
		EventHandler current = failedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref failedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveFailed(EventHandler handler)
	{
		EventHandler current = failedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref failedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnFailed(EventArgs e)
	{
		if (failedHandlers != null)
		{
			failedHandlers(this, e);
		}
	}

	public void AddPaused(EventHandler handler)
	{
		EventHandler current = pausedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref pausedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemovePaused(EventHandler handler)
	{
		EventHandler current = pausedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref pausedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnPaused(EventArgs e)
	{
		if (pausedHandlers != null)
		{
			pausedHandlers(this, e);
		}
	}

	public void AddResumed(EventHandler handler)
	{
		EventHandler current = resumedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref resumedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveResumed(EventHandler handler)
	{
		EventHandler current = resumedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref resumedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnResumed(EventArgs e)
	{
		if (resumedHandlers != null)
		{
			resumedHandlers(this, e);
		}
	}

	public void AddCancelled(EventHandler handler)
	{
		EventHandler current = cancelledHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref cancelledHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveCancelled(EventHandler handler)
	{
		EventHandler current = cancelledHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref cancelledHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnCancelled(EventArgs e)
	{
		if (cancelledHandlers != null)
		{
			cancelledHandlers(this, e);
		}
	}

	public void AddRetrying(EventHandler handler)
	{
		EventHandler current = retryingHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref retryingHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveRetrying(EventHandler handler)
	{
		EventHandler current = retryingHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref retryingHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnRetrying(EventArgs e)
	{
		if (retryingHandlers != null)
		{
			retryingHandlers(this, e);
		}
	}

	public void AddConnected(EventHandler handler)
	{
		EventHandler current = connectedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref connectedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveConnected(EventHandler handler)
	{
		EventHandler current = connectedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref connectedHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnConnected(EventArgs e)
	{
		if (connectedHandlers != null)
		{
			connectedHandlers(this, e);
		}
	}

	/// <summary>
	/// Returns the current link session. This is null after ClearSession until something assigns it
	/// again.
	/// </summary>
	public SampleBuffer GetLinkSession()
	{
		return linkSession;
	}

	public CalibrationCurve GetSignalMeter()
	{
		return signalMeter;
	}

	public void SetSignalMeter(CalibrationCurve curve)
	{
		signalMeter = curve;
	}

	public bool IsPaused2()
	{
		return isPaused;
	}

	/// <summary>
	/// Sets the field only. It raises neither Paused nor Resumed, which come from their own raise
	/// methods.
	/// </summary>
	public void SetPaused2(bool value)
	{
		isPaused = value;
	}

	public bool IsRunning()
	{
		return isRunning;
	}

	/// <summary>
	/// Sets the field only and raises no event.
	/// </summary>
	public void SetRunning(bool value)
	{
		isRunning = value;
	}

	public bool IsAutoRetryEnabled()
	{
		return autoRetryEnabled;
	}

	public void SetAutoRetryEnabled(bool value)
	{
		autoRetryEnabled = value;
	}

	/// <summary>
	/// Returns true only when a curve is set, it has at least one point, and the value at the index
	/// IndexOfMin returns is strictly above -80 + cableLoss + the amplitude offset converted to
	/// int. Example: with cableLoss 2 and an offset of 3, the threshold is -75. A value of -70
	/// gives true, while -75 and -76 give false.
	/// </summary>
	public bool HasStrongSignal()
	{
		bool result = false;
		if (signalMeter != null)
		{
			// The && short-circuits, so an empty curve never reaches IndexOfMin or GetValue.
			result = signalMeter.GetPointCount() > 0 && signalMeter.GetValue(signalMeter.IndexOfMin()) > -80.0 + cableLoss + Convert.ToInt32(GetPathOffset());
		}
		return result;
	}

	/// <summary>
	/// Drops both references together, so HasStrongSignal returns false and both getters return
	/// null until new objects are set.
	/// </summary>
	public void ClearSession()
	{
		signalMeter = null;
		linkSession = null;
	}

	public void AddDisconnected(EventHandler handler)
	{
		EventHandler current = disconnectedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref disconnectedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveDisconnected(EventHandler handler)
	{
		EventHandler current = disconnectedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref disconnectedHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnDisconnected(EventArgs e)
	{
		if (disconnectedHandlers != null)
		{
			disconnectedHandlers(this, e);
		}
	}

	public void AddDeviceFound(EventHandler handler)
	{
		EventHandler current = deviceFoundHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref deviceFoundHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveDeviceFound(EventHandler handler)
	{
		EventHandler current = deviceFoundHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref deviceFoundHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnDeviceFound(EventArgs e)
	{
		if (deviceFoundHandlers != null)
		{
			deviceFoundHandlers(this, e);
		}
	}

	public void AddDeviceRemoved(EventHandler handler)
	{
		EventHandler current = deviceRemovedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref deviceRemovedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveDeviceRemoved(EventHandler handler)
	{
		EventHandler current = deviceRemovedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref deviceRemovedHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnDeviceRemoved(EventArgs e)
	{
		if (deviceRemovedHandlers != null)
		{
			deviceRemovedHandlers(this, e);
		}
	}

	public void AddDriveAttached(EventHandler handler)
	{
		EventHandler current = driveAttachedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref driveAttachedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveDriveAttached(EventHandler handler)
	{
		EventHandler current = driveAttachedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref driveAttachedHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnDriveAttached(EventArgs e)
	{
		if (driveAttachedHandlers != null)
		{
			driveAttachedHandlers(this, e);
		}
	}

	public void AddDriveDetached(EventHandler handler)
	{
		EventHandler current = driveDetachedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref driveDetachedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveDriveDetached(EventHandler handler)
	{
		EventHandler current = driveDetachedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref driveDetachedHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnDriveDetached(EventArgs e)
	{
		if (driveDetachedHandlers != null)
		{
			driveDetachedHandlers(this, e);
		}
	}

	public void AddValueChanged(EventHandler handler)
	{
		EventHandler current = valueChangedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref valueChangedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveValueChanged(EventHandler handler)
	{
		EventHandler current = valueChangedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref valueChangedHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnValueChanged(EventArgs e)
	{
		if (valueChangedHandlers != null)
		{
			valueChangedHandlers(this, e);
		}
	}

	public void AddStatusChanged(EventHandler handler)
	{
		EventHandler current = statusChangedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref statusChangedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveStatusChanged(EventHandler handler)
	{
		EventHandler current = statusChangedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref statusChangedHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnStatusChanged(EventArgs e)
	{
		if (statusChangedHandlers != null)
		{
			statusChangedHandlers(this, e);
		}
	}

	public void AddUpdated(EventHandler handler)
	{
		EventHandler current = updatedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref updatedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveUpdated(EventHandler handler)
	{
		EventHandler current = updatedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref updatedHandlers, value, previous);
		}
		while (current != previous);
	}

	protected void OnUpdated(EventArgs e)
	{
		if (updatedHandlers != null)
		{
			updatedHandlers(this, e);
		}
	}

	public void AddRefreshed(EventHandler handler)
	{
		EventHandler current = refreshedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref refreshedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveRefreshed(EventHandler handler)
	{
		EventHandler current = refreshedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref refreshedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnRefreshed(EventArgs e)
	{
		if (refreshedHandlers != null)
		{
			refreshedHandlers(this, e);
		}
	}

	public void AddInitialized(EventHandler handler)
	{
		EventHandler current = initializedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref initializedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveInitialized(EventHandler handler)
	{
		EventHandler current = initializedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref initializedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnInitialized(EventArgs e)
	{
		if (initializedHandlers != null)
		{
			initializedHandlers(this, e);
		}
	}

	public void AddWarned(EventHandler handler)
	{
		EventHandler current = warnedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref warnedHandlers, value, previous);
		}
		while (current != previous);
	}

	public void RemoveWarned(EventHandler handler)
	{
		EventHandler current = warnedHandlers;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref warnedHandlers, value, previous);
		}
		while (current != previous);
	}

	private void OnWarned(LogEventArgs e)
	{
		if (warnedHandlers != null)
		{
			warnedHandlers(this, e);
		}
	}

	/// <summary>
	/// Wraps the text in LogEventArgs and raises Warned synchronously. Unlike DispatchNotification
	/// there is no queue, so a warning raised with no subscriber is lost.
	/// </summary>
	private void ReportWarning(string message)
	{
		OnWarned(new LogEventArgs(message));
	}
}
