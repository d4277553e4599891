/*
 * Event data holding one text value, set by the constructor and replaceable later through SetText.
 */
using System;

internal sealed class LogEventArgs : System.EventArgs
{
    private string text = string.Empty;

    public LogEventArgs(string path)
    {
        this.text = path;
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }
}
