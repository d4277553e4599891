/*
 * Wraps a session and the device controller it provides: Open subscribes to their events, loads
 * the file named at construction and then calls the subclass's OnOpened, and received data reaches
 * the subclass through OnDataReceived. Errors, session close and configuration changes each set
 * one of three manual-reset events, and errors and close also raise the public error and completed
 * events. The wait methods place those three events ahead of the caller's handles in one WaitAny,
 * so a fault turns any pending wait into an exception. Only Open resets the events, so once one
 * fires every later wait fails until the channel is reopened.
 */
using System;

using System.Threading;

using System.Globalization;

internal abstract class ChannelBase : IServiceBase, IDisposable
{
	private ISessionClient session;

	private readonly string fileName;

	private IDeviceController controller;

	/// <summary>
	/// Set by SignalError before errorEvent is signalled, so a waiter woken by that event rethrows
	/// this exception.
	/// </summary>
	private Exception lastError;

	private int timeout;

	private EventHandler<ConnectionArgs> errorHandler;

	private EventHandler<EventArgs> completedHandler;

	private bool disposed;

	protected abstract void OnOpened();

	protected abstract void OnDataReceived(byte[] data);

	private EventWaitHandle errorEvent = new ManualResetEvent(initialState: false);

	private EventWaitHandle closedEvent = new ManualResetEvent(initialState: false);

	private EventWaitHandle configEvent = new ManualResetEvent(initialState: false);

	protected ChannelBase(ISessionClient session, string file, int readBufferSize)
	{
		if (session == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(-1377192919));
		}
		if (file == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(-1377192868));
		}
		this.session = session;
		fileName = file;
		SetTimeout(readBufferSize);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int Timeout()
	{
		return timeout;
	}

	private void SetTimeout(int value)
	{
		timeout = value;
	}

	public void AddErrorHandler(EventHandler<ConnectionArgs> handler)
	{
		// Lock-free add: if another thread replaced the delegate between the read and the
		// CompareExchange, the loop retries with the new value, so no concurrent subscription is
		// lost. The other three handler methods follow the same pattern.
		EventHandler<ConnectionArgs> val = errorHandler;
		EventHandler<ConnectionArgs> val2;
		do
		{
			val2 = val;
			EventHandler<ConnectionArgs> eventHandler = (EventHandler<ConnectionArgs>)Delegate.Combine((Delegate)val2, (Delegate)handler);
			val = global::System.Threading.Interlocked.CompareExchange<EventHandler<ConnectionArgs>>(ref errorHandler, eventHandler, val2);
		}
		while ((object)val != val2);
	}

	public void RemoveErrorHandler(EventHandler<ConnectionArgs> handler)
	{
		EventHandler<ConnectionArgs> val = errorHandler;
		EventHandler<ConnectionArgs> val2;
		do
		{
			val2 = val;
			EventHandler<ConnectionArgs> eventHandler = (EventHandler<ConnectionArgs>)Delegate.Remove((Delegate)val2, (Delegate)handler);
			val = global::System.Threading.Interlocked.CompareExchange<EventHandler<ConnectionArgs>>(ref errorHandler, eventHandler, val2);
		}
		while ((object)val != val2);
	}

	public void AddCompletedHandler(EventHandler<EventArgs> handler)
	{
		EventHandler<EventArgs> val = completedHandler;
		EventHandler<EventArgs> val2;
		do
		{
			val2 = val;
			EventHandler<EventArgs> eventHandler = (EventHandler<EventArgs>)Delegate.Combine((Delegate)val2, (Delegate)handler);
			val = global::System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref completedHandler, eventHandler, val2);
		}
		while ((object)val != val2);
	}

	public void RemoveCompletedHandler(EventHandler<EventArgs> handler)
	{
		EventHandler<EventArgs> val = completedHandler;
		EventHandler<EventArgs> val2;
		do
		{
			val2 = val;
			EventHandler<EventArgs> eventHandler = (EventHandler<EventArgs>)Delegate.Remove((Delegate)val2, (Delegate)handler);
			val = global::System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref completedHandler, eventHandler, val2);
		}
		while ((object)val != val2);
	}

	internal IDeviceController GetChannel()
	{
		ThrowIfDisposed();
		return controller;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsOpen()
	{
		// Reads the field once, so a Close on another thread that nulls it cannot cause a null
		// reference between the check and the call.
		IDeviceController obj = controller;
		return obj != null && obj.IsReady();
	}

	public void Open()
	{
		ThrowIfDisposed();
		if (IsOpen())
		{
			throw new InvalidOperationException(StringLookup.GetString(-1377192893));
		}
		// Releases what an earlier open that closed or failed left attached.
		Close();
		// Clears signals left from an earlier open; otherwise the first wait would throw at once.
		errorEvent.Reset();
		closedEvent.Reset();
		closedEvent.Reset();
		configEvent.Reset();
		// All handlers are attached before the controller calls below and TryLoad, so events
		// raised during those calls are already handled.
		session.SubscribeConnection(OnSessionConnection);
		session.SubscribeClosed(OnSessionClosed);
		controller = session.GetDeviceController();
		controller.__nba0dbe41603bdf9aabed74e2(OnStatus);
		controller.SubscribeConnection(OnDeviceConnection);
		controller.SubscribeConfig(OnConfig);
		controller.__n124175b5ece6a088dedd4a58();
		controller.TryLoad(fileName);
		OnOpened();
	}

	public void Close()
	{
		// Does not check for disposal and does not reset the events. The controller field is
		// cleared before unsubscribing so IsOpen reports false at once, and a second call finds it
		// null and only repeats the session unsubscription.
		DetachSession(session);
		IDeviceController val = controller;
		if (val != null)
		{
			controller = null;
			val.UnsubscribeStatus(OnStatus);
			val.__n32258f9b131efef25933421c(OnDeviceConnection);
			val.UnsubscribeConfig(OnConfig);
			val.Dispose();
		}
	}

	public void Send(byte[] bytesToSend)
	{
		ThrowIfDisposed();
		EnsureOpen();
		((IDeviceLink)controller).__n38fdee9e6c12b308cee473b0(bytesToSend);
	}

	protected void SignalError(Exception error)
	{
		// The exception is stored before the event is set; in the other order a woken waiter could
		// throw a stale or null lastError.
		lastError = error;
		EventWaitHandle val = errorEvent;
		// The null check skips the signal once Dispose has released the event.
		if (val != null)
		{
			val.Set();
		}
		RaiseError(error);
	}

	private void OnStatus(object sender, StatusArgs e)
	{
		try
		{
			// Exceptions from the subclass's data handling become channel errors instead of
			// escaping into the controller's event.
			OnDataReceived(e.jpi());
		}
		catch (Exception ex)
		{
			SignalError(ex);
		}
	}

	private void OnDeviceConnection(object sender, ConnectionArgs e)
	{
		// Connection events from both the controller and the session are treated as errors
		// carrying the exception from e.esf().
		SignalError(e.esf());
	}

	private void OnConfig(object sender, ConfigArgs e)
	{
		EventWaitHandle val = configEvent;
		if (val != null)
		{
			val.Set();
		}
	}

	public void WaitOrThrow(WaitHandle handle, int waitTimeout)
	{
		// WaitAny returns the lowest index among signalled handles, so an error, close or
		// configuration signal wins over the caller's handle when both are set. 258 is
		// WaitHandle.WaitTimeout, and index 3 means the caller's handle fired, so the method
		// returns normally.
		int index = WaitHandle.WaitAny(new WaitHandle[4] { errorEvent, closedEvent, configEvent, handle }, waitTimeout);
		switch (index)
		{
		default:
			throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, StringLookup.GetString(-1377191667), index));
		case 0:
			throw lastError;
		case 1:
			throw new ParseException(StringLookup.GetString(-1377192853));
		case 2:
			throw new ParseException(StringLookup.GetString(-1377192770));
		case 258:
			throw new act(StringLookup.GetString(-1377192748));
		case 3:
			break;
		}
	}

	public bool TryWait(WaitHandle handle, int waitTimeout)
	{
		// Same priority as WaitOrThrow, but a timeout returns false instead of throwing.
		int index = WaitHandle.WaitAny(new WaitHandle[4] { errorEvent, closedEvent, configEvent, handle }, waitTimeout);
		switch (index)
		{
		default:
			throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, StringLookup.GetString(-1377191667), index));
		case 258:
			return false;
		case 0:
			throw lastError;
		case 1:
			throw new ParseException(StringLookup.GetString(-1377192853));
		case 2:
			throw new ParseException(StringLookup.GetString(-1377192770));
		case 3:
			return true;
		}
	}

	public int WaitAnyIndex(WaitHandle first, WaitHandle second, int waitTimeout)
	{
		// Returns 0 when first fires and 1 when second fires. Channel signals and timeout throw as
		// in WaitOrThrow.
		int index = WaitHandle.WaitAny(new WaitHandle[5] { errorEvent, closedEvent, configEvent, first, second }, waitTimeout);
		switch (index)
		{
		default:
			throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, StringLookup.GetString(-1377191667), index));
		case 0:
			throw lastError;
		case 1:
			throw new ParseException(StringLookup.GetString(-1377192853));
		case 2:
			throw new ParseException(StringLookup.GetString(-1377192770));
		case 3:
			return 0;
		case 4:
			return 1;
		case 258:
			throw new act(StringLookup.GetString(-1377192748));
		}
	}

	/// <summary>
	/// Expects an array from GetWaitHandles, with the channel events in slots 0–2, and returns the
	/// caller's own index: for GetWaitHandles(a, b, c), c firing gives slot 5 and a result of 2. An
	/// array built any other way would have its first three entries treated as channel signals.
	/// </summary>
	public int WaitAnyIndex(WaitHandle[] handles, int waitTimeout)
	{
		int num = WaitHandle.WaitAny(handles, waitTimeout);
		switch (num)
		{
		case 0:
			throw lastError;
		case 1:
			throw new ParseException(StringLookup.GetString(-1377192853));
		case 2:
			throw new ParseException(StringLookup.GetString(-1377192770));
		case 258:
			throw new act(StringLookup.GetString(-1377192748));
		default:
			return num - 3;
		}
	}

	public WaitHandle[] GetWaitHandles(WaitHandle first, WaitHandle second)
	{
		return new WaitHandle[5] { errorEvent, closedEvent, configEvent, first, second };
	}

	public WaitHandle[] GetWaitHandles(params WaitHandle[] handles)
	{
		WaitHandle[] array = new WaitHandle[handles.Length + 3];
		array[0] = errorEvent;
		array[1] = closedEvent;
		array[2] = configEvent;
		for (int i = 0; i < handles.Length; i++)
		{
			array[i + 3] = handles[i];
		}
		return array;
	}

	private void OnSessionClosed(object sender, EventArgs e)
	{
		// closedEvent is set before the completed event is raised, so a wait started from a
		// completed handler throws at once.
		EventWaitHandle val = closedEvent;
		if (val != null)
		{
			val.Set();
		}
		RaiseCompleted();
	}

	private void OnSessionConnection(object sender, ConnectionArgs e)
	{
		SignalError(e.esf());
	}

	private void RaiseError(Exception error)
	{
		// Copies the delegate so a concurrent removal cannot null it between the check and the
		// call; RaiseCompleted does the same.
		EventHandler<ConnectionArgs> val = errorHandler;
		if (val != null)
		{
			val.Invoke(this, new ConnectionArgs(error));
		}
	}

	private void RaiseCompleted()
	{
		EventHandler<EventArgs> val = completedHandler;
		if (val != null)
		{
			val.Invoke(this, new EventArgs());
		}
	}

	private void EnsureOpen()
	{
		if (!IsOpen())
		{
			throw new InvalidOperationException(StringLookup.GetString(-1377192713));
		}
	}

	private void DetachSession(ISessionClient client)
	{
		ISessionClient val = client;
		if (val != null)
		{
			val.UnsubscribeClosed(OnSessionClosed);
			val.UnsubscribeConnection(OnSessionConnection);
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		// Only the disposing path does any work and sets disposed, so the finalizer's
		// Dispose(false) changes nothing and a repeated Dispose returns here.
		if (disposed)
		{
			return;
		}
		if (disposing)
		{
			// Close runs first so the controller and subscriptions are released before the events
			// they set are disposed. Each field is nulled before disposal so late callbacks skip
			// it.
			Close();
			session = null;
			EventWaitHandle val = errorEvent;
			if (val != null)
			{
				errorEvent = null;
				val.Dispose();
			}
			EventWaitHandle val2 = closedEvent;
			if (val2 != null)
			{
				closedEvent = null;
				val2.Dispose();
			}
			EventWaitHandle val3 = configEvent;
			if (val3 != null)
			{
				configEvent = null;
				val3.Dispose();
			}
			disposed = true;
		}
	}

	~ChannelBase()
	{
		Dispose(disposing: false);
	}

	private void ThrowIfDisposed()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(GetType().FullName);
		}
	}
}
