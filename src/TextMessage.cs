/*
 * Carries a text string as encoded bytes inside a link message and routes incoming envelopes. The
 * constructor stores the encoding before the text, because SetText and GetText both encode through
 * it. Reads and writes place the payload after the base fields. Incoming Message envelopes go to
 * the supplied handler, and all others go to the base class.
 */
using System;
using System.Text;

internal sealed class TextMessage : LinkMessageBase
{
	private byte[] payload;

	private readonly Action<Message> messageHandler;

	private Encoding encoding;

	public TextMessage(uint localId, uint remoteId, string text, Encoding textEncoding, Action<Message> handler, Action<ConnectionSettings> settingsHandler) : base(localId, remoteId, settingsHandler)
	{
		this.SetEncoding(textEncoding);
		this.SetText(text);
		this.messageHandler = handler;
	}

	public override LinkKind GetKind()
	{
		return LinkKind.OpenDir;
	}

	public string GetText()
	{
		return this.GetEncoding().GetString(this.payload, 0, this.payload.Length);
	}

	private void SetText(string text)
	{
		this.payload = this.GetEncoding().GetBytes(text);
	}

	public Encoding GetEncoding()
	{
		return this.encoding;
	}

	private void SetEncoding(Encoding value)
	{
		this.encoding = value;
	}

	protected override int GetSize()
	{
		// Adds four bytes to the payload length. For example, "hi" in UTF-8 gives base size plus
		// 6.
		return base.GetSize() + 4 + this.payload.Length;
	}

	protected override void ReadPayload()
	{
		base.ReadPayload();
		this.payload = this.mou();
	}

	protected override void WritePayload()
	{
		base.WritePayload();
		this.moy(this.payload);
	}

	public override void __nfea08fae407e279db9a31477(Envelope envelope)
	{
		Message message = envelope as Message;
		if (message != null)
		{
			this.messageHandler(message);
		}
		else
		{
			base.__nfea08fae407e279db9a31477(envelope);
		}
	}
}
