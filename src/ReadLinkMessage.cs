/*
 * Link message that carries a text as encoded bytes and passes ReadLinkEvent envelopes to the
 * callback given at construction, while other envelopes go to the base class.
 */
using System;
using System.Text;

internal sealed class ReadLinkMessage : LinkMessageBase
{
    private byte[] payload;

    private readonly Action<ReadLinkEvent> eventHandler;

    private Encoding encoding;

    public override LinkKind GetMessageKind()
    {
        return LinkKind.ReadLink;
    }

    public ReadLinkMessage(uint messageId, uint linkId, string text, Encoding textEncoding, Action<ReadLinkEvent> onEvent, Action<ConnectionSettings> onSettings)
        : base(messageId, linkId, onSettings)
    {
        // The encoding is set before the text because SetText encodes with GetEncoding.
        SetEncoding(textEncoding);
        SetText(text);
        eventHandler = onEvent;
    }

    public string GetText()
    {
        // Decodes with the current encoding, so a payload filled by ReadPayload is read with the
        // encoding given at construction.
        return GetEncoding().GetString(payload, 0, payload.Length);
    }

    private void SetText(string text)
    {
        payload = GetEncoding().GetBytes(text);
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }

    private void SetEncoding(Encoding value)
    {
        encoding = value;
    }

    protected override int GetPayloadSize()
    {
        // Base size plus four bytes plus the encoded text length, in a checked block so that an
        // overflow throws.
        return checked(base.GetPayloadSize() + 4 + payload.Length);
    }

    /// <summary>
    /// Base fields are read before the payload, in the same order WritePayload writes them.
    /// </summary>
    protected override void ReadPayload()
    {
        base.ReadPayload();
        payload = mou();
    }

    protected override void WritePayload()
    {
        base.WritePayload();
        moy(payload);
    }

    public override void HandleEnvelope(Envelope envelope)
    {
        ReadLinkEvent readLinkEvent = envelope as ReadLinkEvent;
        if (readLinkEvent != null)
        {
            eventHandler(readLinkEvent);
        }
        else
        {
            base.HandleEnvelope(envelope);
        }
    }
}
