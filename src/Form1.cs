using System.Windows.Forms;

/// <summary>
/// Both arguments arrive as strings, so convert other values before invoking.
/// </summary>
internal delegate BitSource StatusHandler(string name, string value);
