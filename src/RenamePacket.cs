/*
 * Carries a name and a value as encoded bytes in a Rename message, converting between strings and
 * bytes with the encoding given at construction.
 */
using System;

using System.Text;

internal sealed class RenamePacket : LinkMessageBase
{
	private byte[] nameBytes;

	private byte[] valueBytes;

	private Encoding encoding;

	public RenamePacket(uint sequence, uint commandIndex, string name, string value, Encoding textEncoding, Action<ConnectionSettings> settingsHandler)
		: base(sequence, commandIndex, settingsHandler)
	{
		// The encoding must be set first, because SetName and SetValue use it to convert the
		// strings.
		SetEncoding(textEncoding);
		SetName(name);
		SetValue(value);
	}

	public override LinkKind GetMessageType()
	{
		return LinkKind.Rename;
	}

	public string Name()
	{
		return Encoding().GetString(nameBytes, 0, nameBytes.Length);
	}

	private void SetName(string nameChars)
	{
		nameBytes = Encoding().GetBytes(nameChars);
	}

	public string Value()
	{
		return Encoding().GetString(valueBytes, 0, valueBytes.Length);
	}

	private void SetValue(string newNameChars)
	{
		valueBytes = Encoding().GetBytes(newNameChars);
	}

	public Encoding Encoding()
	{
		return encoding;
	}

	private void SetEncoding(Encoding textEncoding)
	{
		encoding = textEncoding;
	}

	protected override int GetSize()
	{
		// Example with UTF-8, name a.txt and value b.txt: base + 4 + 5 + 4 + 5 = base + 18 bytes.
		return base.GetSize() + 4 + nameBytes.Length + 4 + valueBytes.Length;
	}

	protected override void ReadBody()
	{
		base.ReadBody();
		// Read order must match WriteBody: name first, then value.
		nameBytes = mou();
		valueBytes = mou();
	}

	protected override void WriteBody()
	{
		base.WriteBody();
		moy(nameBytes);
		moy(valueBytes);
	}
}
