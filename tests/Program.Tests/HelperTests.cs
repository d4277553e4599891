/*
 * Tests small helpers: the CRC-32 check value, DoublePoint hashing, the e-mail pattern, and the
 * rotation and painting of VerticalLabel.
 */
using System.Drawing;
using System.Text;
using Xunit;

public class HelperTests
{
	[Fact]
	public void Crc32MatchesItsCheckValue()
	{
		byte[] data = Encoding.ASCII.GetBytes("123456789");
		// 0xCBF43926 is the standard CRC-32 check value for the ASCII digits 1 to 9.
		Assert.Equal(0xCBF43926u, new Crc32().ComputeChecksum(data));
	}

	[Fact]
	public void EqualPointsHashAlike()
	{
		Assert.Equal(new DoublePoint(1.5, -2).GetHashCode(), new DoublePoint(1.5, -2).GetHashCode());
	}

	[Fact]
	public void EmailCheckUsesTheHiddenPattern()
	{
		Assert.True(MailNotifier.IsValidEmail("user" + StringLookup.GetString(-1377228712), false));
		// An ordinary address is rejected, and so is null.
		Assert.False(MailNotifier.IsValidEmail("user@example.org", false));
		Assert.False(MailNotifier.IsValidEmail(null, false));
	}

	[Fact]
	public void RotatedLabelPaintsUpright()
	{
		using (VerticalLabel label = new VerticalLabel("WWWWWWWW", true))
		{
			// Setting a wide size swaps it to tall, and layout keeps the swapped size.
			label.Size = new Size(120, 20);
			Assert.Equal(new Size(20, 120), label.Size);
			label.PerformLayout();
			Assert.Equal(new Size(20, 120), label.Size);
			Bitmap bitmap = new Bitmap(label.Width, label.Height);
			label.DrawToBitmap(bitmap, new Rectangle(0, 0, label.Width, label.Height));
			// Finds the bounding box of pixels with alpha above 128. The painted text must be more
			// than twice as tall as it is wide, which shows it runs vertically.
			int top = -1, bottom = -1, left = -1, right = -1;
			for (int y = 0; y < bitmap.Height; y++)
			{
				for (int x = 0; x < bitmap.Width; x++)
				{
					if (bitmap.GetPixel(x, y).A > 128)
					{
						if (top < 0) top = y;
						bottom = y;
						left = left < 0 ? x : System.Math.Min(left, x);
						right = System.Math.Max(right, x);
					}
				}
			}
			Assert.True(top >= 0);
			Assert.True(bottom - top > 2 * (right - left));
		}
	}
}
