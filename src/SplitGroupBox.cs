/*
 * A GroupBox that lays out the child controls of its LayoutSplitPanel and attaches a StatusPainter
 * that draws status text on each repaint. AdjustLayout caps the parent's height at the
 * grandparent's, derives a vertical spacing, places the controls, then wires the painter once.
 * UpdateStatus copies this box's size limits to the panel and picks one of two texts from
 * kgx().ejo().
 */
using System;
using System.Drawing;
using System.Windows.Forms;

internal sealed class SplitGroupBox : GroupBox
{
    internal LayoutSplitPanel SplitPanel;
    internal StatusPainter StatusPainter;
    string statusPrefix = string.Empty;

    public SplitGroupBox()
    {
    }

    internal void AdjustLayout()
    {
        if (SplitPanel == null) { return; }
        if (this.Parent.Parent == null) { return; }

        this.AutoSize = true;
        if (this.Parent.Height > this.Parent.Parent.Height)
        {
            this.Parent.MinimumSize = new Size(this.Width + 1, this.Parent.Parent.Height - 1);
            this.Parent.MaximumSize = new Size(this.Width + 2, this.Parent.Parent.Height);
            this.Parent.Height = this.Parent.Parent.Height;
        }

        // Integer quarter of the height left after kgt and kgv, e.g. panel 200, kgt 60, kgv 40
        // gives 35.
        int spacing = (SplitPanel.Height - (SplitPanel.kgt.Height + SplitPanel.kgv.Height)) / 4;
        // Below 10, kgt and kgu become 1.5 times kgv's height, and the recomputed spacing is not
        // checked again.
        if (spacing < 10)
        {
            SplitPanel.kgt.Height = (int)(1.5 * SplitPanel.kgv.Height);
            SplitPanel.kgu.Height = SplitPanel.kgt.Height;
            spacing = (SplitPanel.Height - (SplitPanel.kgt.Height + SplitPanel.kgv.Height)) / 4;
        }

        this.MaximumSize = new Size(this.Width, this.Parent.Height);
        this.MinimumSize = this.MaximumSize;

        SplitPanel.kgv.Top = 2 * spacing;
        SplitPanel.kgs.Top = 2 * spacing;
        SplitPanel.kgr.Top = 2 * spacing - 1;
        SplitPanel.kgt.Top = SplitPanel.kgv.Bottom + spacing;
        SplitPanel.kgu.Top = SplitPanel.kgt.Top;
        SplitPanel.kgr.Height = SplitPanel.kgv.Height;
        // kgr ends as tall as kgv and level with it.
        SplitPanel.kgr.Top = SplitPanel.kgv.Top;

        // Creating the painter only once keeps repeated AdjustLayout calls from adding duplicate
        // Paint and status handlers.
        if (StatusPainter == null)
        {
            StatusPainter = new StatusPainter(this);

            if (!string.IsNullOrEmpty(this.Text))
            {
                if (this.Text.Contains(StringLookup.cqu(-1873757531)))
                {
                    statusPrefix = StringLookup.cqu(-1873794843);
                }
                else
                {
                    statusPrefix = StringLookup.cqu(-1873794923);
                }
            }

            // Sets the initial status text before any paint.
            UpdateStatus(null, null);

            this.Paint += new PaintEventHandler(OnGroupPaint);
            StatusPainter.ghw(new EventHandler(UpdateStatus));
        }
    }

    void UpdateStatus(object sender, EventArgs e)
    {
        // Keeps the panel's limits equal to those set in AdjustLayout.
        SplitPanel.MinimumSize = this.MinimumSize;
        SplitPanel.MaximumSize = this.MaximumSize;

        if (SplitPanel.kgx().ejo())
        {
            StatusPainter.ghp(statusPrefix + StringLookup.cqu(-1873794942));
        }
        else
        {
            StatusPainter.ghp(statusPrefix + StringLookup.cqu(-1873794885));
        }
    }

    void OnGroupPaint(object sender, PaintEventArgs e)
    {
        StatusPainter.gic(e.Graphics);
    }
}
