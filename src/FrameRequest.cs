/// <summary>
/// Builds session events whose request kind decides which extra fields are set. The private
/// constructor leaves the static factories as the only way to get a named request: indexed sets a
/// code, sourced sets a code and context, ranged sets a context and both byte counts, and simple
/// and empty set only the name.
/// </summary>
internal sealed class FrameRequest : SessionEventArgs
{
	internal FrameRequest()
	{
	}

	private FrameRequest(string name, ClientRequest request) : base(name, request)
	{
	}

	internal static FrameRequest CreateIndexed(string name, int code)
	{
		FrameRequest result = new FrameRequest(name, ClientRequest.hZX);
		result.SetCode(code);
		return result;
	}

	internal static FrameRequest CreateSourced(string name, MessageContext context, int code)
	{
		FrameRequest result = new FrameRequest(name, ClientRequest.iac);
		result.SetCode(code);
		result.SetContext(context);
		return result;
	}

	internal static FrameRequest CreateSimple(string name)
	{
		return new FrameRequest(name, ClientRequest.hZY);
	}

	internal static FrameRequest CreateRanged(string name, MessageContext context, long bytesSent, long bytesReceived)
	{
		FrameRequest result = new FrameRequest(name, ClientRequest.iae);
		result.SetContext(context);
		result.SetBytesSent(bytesSent);
		result.SetBytesReceived(bytesReceived);
		return result;
	}

	internal static FrameRequest CreateEmpty(string name)
	{
		return new FrameRequest(name, ClientRequest.hZZ);
	}
}
