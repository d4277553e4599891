/*
 * The small windows the wizard opens: the busy indicator, the progress dialog, the image viewer and
 * the analyzer/generator confirmation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows the wait cursor on a window while work runs; disposing it restores the cursor.
/// </summary>
internal sealed class BusyIndicator : IDisposable
{
    private Control owner;

    public void SetBusy(IWin32Window window, bool busy)
    {
        owner = window as Control;
        if (owner != null)
        {
            owner.UseWaitCursor = busy;
        }
        Cursor.Current = busy ? Cursors.WaitCursor : Cursors.Default;
    }

    public void Restore()
    {
        if (owner != null)
        {
            owner.UseWaitCursor = false;
            owner = null;
        }
        Cursor.Current = Cursors.Default;
    }

    public void Dispose()
    {
        Restore();
    }
}

/// <summary>
/// A small window with a moving bar, shown while a blocking call runs.
/// </summary>
internal sealed class ProgressDialog : Form
{
    private ProgressBar bar = new ProgressBar();

    public ProgressDialog()
    {
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        ControlBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(260, 40);
        bar.Style = ProgressBarStyle.Marquee;
        bar.Bounds = new Rectangle(10, 10, 240, 20);
        Controls.Add(bar);
    }

    /// <summary>
    /// Sets the bar's speed: the time in tenths of a second between two of its steps.
    /// </summary>
    public void SetStepTime(int tenths)
    {
        bar.MarqueeAnimationSpeed = Math.Max(1, tenths) * 100;
    }
}

/// <summary>
/// Shows an image at full size, scaled down to fit the screen.
/// </summary>
internal sealed class ImageViewerDialog : Form
{
    public ImageViewerDialog(Image image)
    {
        PictureBox picture = new PictureBox { Image = image, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        Controls.Add(picture);
        Rectangle area = Screen.PrimaryScreen.WorkingArea;
        ClientSize = new Size(Math.Min(image.Width, area.Width - 40), Math.Min(image.Height, area.Height - 40));
        StartPosition = FormStartPosition.CenterParent;
        picture.Click += (sender, e) => Close();
    }
}

/// <summary>
/// Asks the user to confirm the device type chosen on the bootloader page; OK confirms.
/// </summary>
internal sealed class ModeSelectionDialog : Form
{
    public ModeSelectionDialog(bool analyzerSelected)
    {
        Text = analyzerSelected ? "Spectrum analyzer" : "Signal generator";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(300, 90);
        Label label = new Label { Text = Text + "?", AutoSize = true, Location = new Point(10, 15) };
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(130, 55) };
        Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 55) };
        Controls.AddRange(new Control[] { label, ok, cancel });
        AcceptButton = ok;
        CancelButton = cancel;
    }
}
