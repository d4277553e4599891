/*
 * Draws a label's text centred, optionally turned a quarter turn so it reads from bottom to top.
 */
using System.Windows.Forms;
using System.Drawing;

internal sealed class VerticalLabel : Label
{
	private bool rotatePerpendicular;

	public VerticalLabel(string text, bool rotatePerpendicular = false)
	{
		Text = text;
		this.rotatePerpendicular = rotatePerpendicular;
		base.TextAlign = ContentAlignment.MiddleRight;
		base.Font = new Font(StringLookup.GetString(-1377276823), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		base.BackColor = Color.Transparent;
		base.UseCompatibleTextRendering = false;
	}

	/// <summary>
	/// The base painter is not called, so the TextAlign set in the constructor has no effect and
	/// all text is centred here.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics graphics = e.Graphics;
		if (rotatePerpendicular)
		{
			// Moving the origin to the bottom-left corner before rotating by -90 degrees keeps the
			// text inside the control, with the new x axis running up its left edge.
			graphics.TranslateTransform(0f, base.Height);
			graphics.RotateTransform(-90f);
		}
		using StringFormat stringFormat = new StringFormat();
		using SolidBrush brush = new SolidBrush(base.ForeColor);
		stringFormat.Alignment = StringAlignment.Center;
		stringFormat.LineAlignment = StringAlignment.Center;
		if (rotatePerpendicular)
		{
			// In the rotated space the control's height is the horizontal extent, so width and
			// height are swapped for the layout rectangle.
			graphics.DrawString(Text, base.Font, brush, new RectangleF(0f, 0f, base.Height, base.Width), stringFormat);
		}
		else
		{
			graphics.DrawString(Text, base.Font, brush, new RectangleF(0f, 0f, base.Width, base.Height), stringFormat);
		}
		graphics.ResetTransform();
	}

	protected override void OnLayout(LayoutEventArgs e)
	{
		base.OnLayout(e);
		if (rotatePerpendicular && base.Width > base.Height)
		{
			// When rotated, a wide size is turned upright after the base layout runs, so the
			// next layout pass finds it upright and leaves it.
			base.Size = new Size(base.Size.Height, base.Size.Width);
		}
	}
}
