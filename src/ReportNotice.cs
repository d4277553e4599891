/// <summary>
/// Wraps a session notice as event arguments: a message, a ClientRequest kind chosen by the
/// constructor or factory, and optionally a context, codes, text or byte counts. Info, warning and
/// error notices are built through the empty constructor and setters, while link, text and progress
/// notices pass their kind to the base constructor.
/// </summary>
internal sealed class ReportNotice : SessionEventArgs
{
    private int secondaryCode;
    private string text;

    /// <summary>
    /// When isInfo is true the kind is NoticeInfo, otherwise NoticeError. This is the only path
    /// that sets code and secondaryCode, so notices built by the factories report 0 from GetCode2.
    /// </summary>
    internal ReportNotice(string message, bool isInfo, int code, int secondaryCode, MessageContext context, string text)
        : base(message, isInfo ? ClientRequest.NoticeInfo : ClientRequest.NoticeError)
    {
        SetCode(code);
        SetContext(context);
        this.secondaryCode = secondaryCode;
        this.text = text;
    }

    internal ReportNotice(string message, ClientRequest request)
        : base(message, request)
    {
    }

    internal ReportNotice()
    {
    }

    internal static ReportNotice CreateInfo(string message, MessageContext context, string text)
    {
        ReportNotice notice = new ReportNotice();
        notice.SetMessage(message);
        notice.SetRequest(ClientRequest.NoticeInfo);
        notice.SetContext(context);
        notice.text = text;
        return notice;
    }

    internal static ReportNotice CreateWarning(string message, MessageContext context, string text)
    {
        ReportNotice notice = new ReportNotice();
        notice.SetMessage(message);
        notice.SetRequest(ClientRequest.NoticeWarning);
        notice.SetContext(context);
        notice.text = text;
        return notice;
    }

    internal static ReportNotice CreateError(string message, MessageContext context, string text)
    {
        ReportNotice notice = new ReportNotice();
        notice.SetMessage(message);
        notice.SetRequest(ClientRequest.NoticeError);
        notice.SetContext(context);
        notice.text = text;
        return notice;
    }

    internal static ReportNotice CreateLink(string message, string text)
    {
        return new ReportNotice(message, ClientRequest.NoticeLink) { text = text };
    }

    internal static ReportNotice CreateText(string message, string text)
    {
        return new ReportNotice(message, ClientRequest.NoticeText) { text = text };
    }

    /// <summary>
    /// The message goes to the base constructor and is set again by SetMessage. text is left null
    /// for progress notices.
    /// </summary>
    internal static ReportNotice CreateRange(string message, MessageContext context, long bytesSent, long bytesReceived)
    {
        ReportNotice notice = new ReportNotice(message, ClientRequest.NoticeProgress);
        notice.SetMessage(message);
        notice.SetContext(context);
        notice.SetBytesSent(bytesSent);
        notice.SetBytesReceived(bytesReceived);
        return notice;
    }

    public int GetCode2()
    {
        return secondaryCode;
    }

    public string GetText()
    {
        return text;
    }
}
