/// <summary>
/// Parses a server request for interactive login answers into a name, an instruction, a language
/// tag and an ordered list of prompts, each flagged with whether its reply may be echoed.
/// ReadPayload fills every field once, the setters are private, and Accept hands the parsed message
/// to the credentials visitor through irl.
/// </summary>
[ProtocolMessage("SSH_MSG_USERAUTH_INFO_REQUEST", 60)]
internal sealed class UserAuthInfoRequest : MessageBase
{
    private string name;

    private string instruction;

    private string language;

    private global::System.Collections.Generic.IEnumerable<Prompt> prompts;

    public UserAuthInfoRequest()
    {
    }

    public string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }

    public string GetInstruction()
    {
        return instruction;
    }

    private void SetInstruction(string value)
    {
        instruction = value;
    }

    public string GetLanguage()
    {
        return language;
    }

    private void SetLanguage(string value)
    {
        language = value;
    }

    public global::System.Collections.Generic.IEnumerable<Prompt> GetPrompts()
    {
        return prompts;
    }

    private void SetPrompts(global::System.Collections.Generic.IEnumerable<Prompt> value)
    {
        prompts = value;
    }

    protected override void ReadPayload()
    {
        SetName(mot(global::System.Text.Encoding.UTF8));
        SetInstruction(mot(global::System.Text.Encoding.UTF8));
        SetLanguage(mot(PromptEncoding.mof));
        uint count = mor();
        global::System.Collections.Generic.List<Prompt> list = new global::System.Collections.Generic.List<Prompt>();
        // The uint count is widened to long, so counts above int.MaxValue still compare correctly;
        // a count of zero yields an empty list rather than null.
        for (int index = 0; (long)(ulong)count > (long)index; index++)
        {
            string text = mot(global::System.Text.Encoding.UTF8);
            bool echo = mop();
            // Each prompt records its zero-based position in the message.
            list.Add(new Prompt(index, echo, text));
        }

        SetPrompts(list);
    }

    internal override void Accept(Credentials visitor)
    {
        visitor.irl(this);
    }
}
