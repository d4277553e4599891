/*
 * Runs one command text on a new channel from the session and gathers what comes back.
 * BeginExecute resets the streams, creates the channel with four handlers attached, and calls
 * Close and then DeleteEntry with the command text on it. The handlers fill the output and error
 * streams, record the exit code and answer requests. When the channel closes, the result is
 * marked, the callback is queued and the result's handle is set. EndExecute waits on that handle
 * or on the session error handle, which the session handlers set after storing an exception, then
 * tears the channel down and returns the output text.
 */
using System;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Text;

internal sealed class SshCommand : IDisposable
{
    private ChannelInfo session;
    private readonly Encoding encoding;

    private IArchiveWriter channel;
    private acp asyncResult;
    private AsyncCallback callback;
    /// <summary>
    /// An AutoResetEvent set by the session handlers: it releases one waiter and then resets
    /// itself.
    /// </summary>
    private EventWaitHandle sessionErrorWaitHandle;
    private Exception exception;
    private bool hasError;
    private string commandText;
    private TimeSpan timeout;
    private int exitStatus;
    private Stream outputStream;
    private Stream errorStream;
    private StringBuilder result;
    private StringBuilder error;
    private bool isDisposed;

    /// <summary>
    /// Serializes EndExecute, so two callers cannot both wait on and finish the same result.
    /// </summary>
    private readonly object endExecuteLock = new object();

    internal SshCommand(ChannelInfo _connection, string _commandText, Encoding encoding)
    {
        if (_connection == null)
            throw new ArgumentNullException(StringLookup.cqu(-1873692421));
        if (_commandText == null)
            throw new ArgumentNullException(StringLookup.cqu(-1873692434));
        if (encoding == null)
            throw new ArgumentNullException(StringLookup.cqu(-1873692443));

        this.session = _connection;
        this.SetCommand(_commandText);
        this.encoding = encoding;
        // WaitOnHandle uses this value as the limit for each wait.
        this.SetTimeout(IMessageVisitor.fto);
        this.sessionErrorWaitHandle = new AutoResetEvent(false);

        // These stay subscribed for the object's whole life and are removed only in
        // ReleaseResources, through fww and fwu.
        this.session.fwv(new EventHandler<EventArgs>(this.OnSessionDisconnected));
        this.session.fwt(new EventHandler<na>(this.OnSessionErrorOccured));
    }

    public string GetCommand()
    {
        return this.commandText;
    }

    private void SetCommand(string values)
    {
        this.commandText = values;
    }

    public TimeSpan GetTimeout()
    {
        return this.timeout;
    }

    public void SetTimeout(TimeSpan values)
    {
        this.timeout = values;
    }

    public int GetExitCode()
    {
        return this.exitStatus;
    }

    private void SetExitCode(int values)
    {
        this.exitStatus = values;
    }

    public Stream GetOutputStream()
    {
        return this.outputStream;
    }

    private void SetOutputStream(Stream values)
    {
        this.outputStream = values;
    }

    public Stream GetErrorStream()
    {
        return this.errorStream;
    }

    private void SetErrorStream(Stream values)
    {
        this.errorStream = values;
    }
    
    public string ReadOutput()
    {
        // BeginExecute clears the builder, so text from an earlier run does not carry over;
        // repeated calls within one run append whatever the stream still yields.
        if (this.result == null)
            this.result = new StringBuilder();
        
        if (this.GetOutputStream() != null && this.GetOutputStream().Length > 0)
        {
            StreamReader reader = new StreamReader(this.GetOutputStream(), this.encoding);
            this.result.Append(reader.ReadToEnd());
        }
        
        return this.result.ToString();
    }

    public string ReadErrorOutput()
    {
        // hasError is set only by extended data of type 1 and is never cleared in this class, so
        // once set it also holds for later runs on this instance.
        if (this.hasError)
        {
            if (this.error == null)
                this.error = new StringBuilder();
            
            if (this.GetErrorStream() != null && this.GetErrorStream().Length > 0)
            {
                StreamReader reader = new StreamReader(this.GetErrorStream(), this.encoding);
                this.error.Append(reader.ReadToEnd());
            }
            return this.error.ToString();
        }
        else
        {
            return string.Empty;
        }
    }
    
    public IAsyncResult BeginExecute()
    {
        return this.BeginExecute((AsyncCallback) null, (object) null);
    }
    
    public IAsyncResult BeginExecute(AsyncCallback callback)
    {
        return this.BeginExecute(callback, (object) null);
    }

    public IAsyncResult BeginExecute(AsyncCallback callback, object state)
    {
        // Starting again is refused while the current result's kxl() is false.
        if (this.asyncResult != null && !this.asyncResult.kxl())
            throw new InvalidOperationException(StringLookup.cqu(-1873692520));
        SshCommand command = this;
        acp newResult = new acp();
        // The ManualResetEvent becomes the result's wait handle, which OnChannelClosed sets and
        // EndExecute waits on; the kxk(false) here is turned to true in OnChannelClosed.
        newResult.kxi(new ManualResetEvent(false));
        newResult.kxk(false);
        newResult.kxh(state);
        command.asyncResult = newResult;
        if (this.channel != null)
            throw new ProcessingException(StringLookup.cqu(-1873692507));
        
        if (string.IsNullOrEmpty(this.GetCommand()))
            throw new ArgumentException(StringLookup.cqu(-1873692342));
        
        // Streams from a previous run are disposed and replaced with fresh afm buffers before the
        // new channel exists, so the handlers never write into the old ones.
        Stream previousOutput = this.GetOutputStream();
        if (previousOutput != null)
        {
            previousOutput.Dispose();
            this.SetOutputStream((Stream) null);
        }
        
        Stream previousError = this.GetErrorStream();
        if (previousError != null)
        {
            previousError.Dispose();
            this.SetErrorStream((Stream) null);
        }
        
        this.SetOutputStream(new afm());
        this.SetErrorStream(new afm());
        this.result = null;
        this.error = null;

        this.callback = callback;
        // CreateChannel attaches the handlers before Close and DeleteEntry run, so they are in
        // place before either call.
        this.channel = this.CreateChannel();
        this.channel.Close();
        this.channel.DeleteEntry(this.GetCommand());
        return this.asyncResult;
    }

    public IAsyncResult BeginExecute(string commandText, AsyncCallback callback, object state)
    {
        this.SetCommand(commandText);
        return this.BeginExecute(callback, state);
    }
    
    public string EndExecute(IAsyncResult asyncResult )
    {
        if ((asyncResult == null))
            throw new ArgumentNullException(StringLookup.cqu(-1873692313));
        
        acp commandResult = asyncResult as acp;
        // Only the result returned by this instance's latest BeginExecute is accepted; a result
        // from another command or from an earlier run throws.
        if (commandResult == null || (this.asyncResult != commandResult))
            throw new ArgumentException(string.Format(StringLookup.cqu(-1873692390), typeof (IAsyncResult).Name));

        lock (this.endExecuteLock)
        {
            if (commandResult.kxl())
                throw new ArgumentException(StringLookup.cqu(-1873692166));
            // Blocks until the channel closes, the session fails or the timeout passes; the last
            // two cases throw before the channel is released and before kxm(true) is set.
            this.WaitOnHandle(this.asyncResult.AsyncWaitHandle);
            this.UnsubscribeChannel(this.channel);
            this.channel = null;
            commandResult.kxm(true);
            return this.ReadOutput();
        }
    }
    
    public string Execute()
    {
        return this.EndExecute(this.BeginExecute((AsyncCallback) null, (object) null));
    }
    
    public void ReleaseChannel()
    {
        // Disposes the channel only when one exists, its dxi() is true and a run has been started.
        if ((this.channel != null) && (this.channel.dxi() && this.asyncResult != null))
            this.channel.Dispose();
    }

    public string Execute(string commandText)
    {
        this.SetCommand(commandText);
        return this.Execute();
    }

    private IArchiveWriter CreateChannel()
    {
        IArchiveWriter newChannel = this.session.hhf();
        newChannel.dwv(new EventHandler<wk>(this.OnDataReceived));
        newChannel.dwz(new EventHandler<mo>(this.OnExtendedDataReceived));
        newChannel.dxb(new EventHandler<lp>(this.OnRequestReceived));
        newChannel.dxd(new EventHandler<ada>(this.OnChannelClosed));
        return newChannel;
    }

    /// <summary>
    /// Both session handlers store the exception before setting the event, so WaitOnHandle finds it
    /// when it wakes on index 0; after disposal they return at once, because the event may already
    /// be gone.
    /// </summary>
    private void OnSessionDisconnected(object sender, EventArgs e)
    {
        if (this.isDisposed) return;
        this.exception = new oj(StringLookup.cqu(-1873692240), wr.ConnectionLost);
        this.sessionErrorWaitHandle.Set();
    }

    private void OnSessionErrorOccured(object sender, na e)
    {
        if (this.isDisposed) return;
        this.exception = e.fdx();
        this.sessionErrorWaitHandle.Set();
    }

    private void OnChannelClosed(object sender, ada e)
    {
        // Streams are flushed and kxk(true) set before the handle is set, so EndExecute sees
        // complete output when it wakes; the callback is handed to il.dfh.
        Stream output = this.GetOutputStream();
        if (output != null)
            output.Flush();
        Stream errorOutput = this.GetErrorStream();
        if (errorOutput != null)
            errorOutput.Flush();

        this.asyncResult.kxk(true);
        if (this.callback != null)
            il.dfh(new Action(this.InvokeCallback));
        ((EventWaitHandle) this.asyncResult.AsyncWaitHandle).Set();
    }

    private void OnRequestReceived(object sender, lp e)
    {
        // An exit-status request of type qm sets the exit code and gets an sr reply only when its
        // glg() is true; any other request with glg() true gets an agm reply.
        qm exitStatusInfo = e.dwm() as qm;
        if (exitStatusInfo != null)
        {
            this.SetExitCode((int) exitStatusInfo.hba());
            if (exitStatusInfo.glg())
            {
                sr reply = new sr(this.channel.dxf());
                this.session.hhi(reply);
                return;
            }
        }
        else if (e.dwm().glg())
        {
            agm reply = new agm(this.channel.dxf());
            this.session.hhi(reply);
        }
    }

    private void OnExtendedDataReceived(object sender, mo e)
    {
        if (this.GetErrorStream() != null)
        {
            this.GetErrorStream().Write(e.jgi(), 0, e.jgi().Length);
            this.GetErrorStream().Flush();
        }
        // Type 1 extended data makes ReadErrorOutput return text; data of other types is still
        // written to the error stream.
        if (e.ezb() == 1u)
            this.hasError = true;
    }

    private void OnDataReceived(object sender, wk e)
    {
        if (this.GetOutputStream() != null)
        {
            this.GetOutputStream().Write(e.jgi(), 0, e.jgi().Length);
            this.GetOutputStream().Flush();
        }
        if (this.asyncResult != null)
        {
            // The lock on the result object keeps each read-add-write of the byte count whole:
            // chunks of 10 and 6 bytes raise it by 16.
            lock (this.asyncResult)
            {
                acp current = this.asyncResult;
                current.kxe(current.kxd() + e.jgi().Length);
            }
            
        }
    }

    private void WaitOnHandle(WaitHandle waitHandle)
    {
        // The session error handle is at index 0 because WaitAny reports the lowest signalled
        // index, so a session failure wins over completion when both are set.
        switch (WaitHandle.WaitAny(new WaitHandle[2]
        {
            this.sessionErrorWaitHandle,
            waitHandle
        }, this.GetTimeout()))
        {
            case  0:
                throw this.exception;
            // On timeout the error names the command text; index 1, the completed channel, falls
            // through and returns normally.
            case   WaitHandle.WaitTimeout:
                throw new of(string.Format(CultureInfo.CurrentCulture, StringLookup.cqu(-1873692130), this.GetCommand()));
        }
    }

    /// <summary>
    /// Each removal names the same method on this instance, so it matches the delegate added in
    /// CreateChannel; the channel is disposed afterwards.
    /// </summary>
    private void UnsubscribeChannel(ISessionBase abortingCommand)
    {
        if (abortingCommand == null)
            return;
        
        abortingCommand.dww(new EventHandler<wk>(this.OnDataReceived));
        abortingCommand.dxa(new EventHandler<mo>(this.OnExtendedDataReceived));
        abortingCommand.dxc(new EventHandler<lp>(this.OnRequestReceived));
        abortingCommand.dxe(new EventHandler<ada>(this.OnChannelClosed));
        abortingCommand.Dispose();
    }

    public void Dispose()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize((object) this);
    }

    /// <summary>
    /// Only the disposing path releases anything; called from the finalizer it touches nothing and
    /// isDisposed stays false. Session handlers are removed first, so no late session event reaches
    /// the wait handle after it is disposed.
    /// </summary>
    protected void ReleaseResources(bool disposing)
    {
        if (this.isDisposed)
            return;
        
        if (disposing)
        {
            ChannelInfo connection = this.session;
            if (connection != null)
            {
                connection.fww(new EventHandler<EventArgs>(this.OnSessionDisconnected));
                connection.fwu(new EventHandler<na>(this.OnSessionErrorOccured));
                this.session = null;
            }
            IArchiveWriter command = this.channel;
            if (command != null)
            {
                this.UnsubscribeChannel(command);
                this.channel = null;
            }
            Stream output = this.GetOutputStream();
            if (output != null)
            {
                output.Dispose();
                this.SetOutputStream((Stream) null);
            }
            Stream errorOutput = this.GetErrorStream();
            if (errorOutput != null)
            {
                errorOutput.Dispose();
                this.SetErrorStream((Stream) null);
            }
            EventWaitHandle events = this.sessionErrorWaitHandle;
            if (events != null)
            {
                events.Dispose();
                this.sessionErrorWaitHandle = null;
            }
            this.isDisposed = true;
        }
    }

    ~SshCommand()
    {
        this.ReleaseResources(false);
    }

    private void InvokeCallback()
    {
        this.callback.Invoke((IAsyncResult) this.asyncResult);
    }
}
