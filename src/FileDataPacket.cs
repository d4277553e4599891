/*
 * Carries a byte payload over the link as an FStat message and hands hp replies to a callback
 * supplied at construction.
 */
using System;

internal sealed class FileDataPacket : LinkMessageBase
{
	private readonly Action<hp> onResponse;

	private byte[] payload;

	public FileDataPacket(uint sequence, uint commandIndex, byte[] data, Action<hp> responseHandler, Action<ConnectionSettings> settingsHandler)
		: base(sequence, commandIndex, settingsHandler)
	{
		SetPayload(data);
		onResponse = responseHandler;
	}

	public override LinkKind GetMessageType()
	{
		return LinkKind.FStat;
	}

	public byte[] Payload()
	{
		return payload;
	}

	private void SetPayload(byte[] value)
	{
		payload = value;
	}

	protected override int GetSize()
	{
		// Example: a 100-byte payload adds 104 bytes to the base size. ReadBody and WriteBody must
		// keep the field order this count assumes.
		return base.GetSize() + 4 + Payload().Length;
	}

	protected override void ReadBody()
	{
		base.ReadBody();
		SetPayload(mou());
	}

	protected override void WriteBody()
	{
		base.WriteBody();
		moy(Payload());
	}

	/// <summary>
	/// Responses that are hp go to the constructor's callback; all others fall back to the base
	/// handling.
	/// </summary>
	public override void __nfea08fae407e279db9a31477(Envelope response)
	{
		hp val = (object)response as hp;
		if (val != null)
		{
			onResponse(val);
		}
		else
		{
			base.__nfea08fae407e279db9a31477(response);
		}
	}
}
