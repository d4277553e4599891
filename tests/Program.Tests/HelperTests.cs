using System.Drawing;
using System.IO;
using System.Text;
using Xunit;

public class HelperTests
{
	[Fact]
	public void ChecksumsMatchTheirCheckValues()
	{
		byte[] data = Encoding.ASCII.GetBytes("123456789");
		Assert.Equal(0xCBF43926u, new Crc32().ComputeChecksum(data));
		Assert.Equal((ushort)0xBB3D, new Crc16Calculator().ComputeChecksum(data, 0));
	}

	[Fact]
	public void EmailCheckUsesTheHiddenPattern()
	{
		Assert.True(MailNotifier.IsValidEmail("user" + StringLookup.GetString(-1377228712), false));
		Assert.False(MailNotifier.IsValidEmail("user@example.org", false));
		Assert.False(MailNotifier.IsValidEmail(null, false));
	}

	[Fact]
	public void RotatedLabelPaintsUpright()
	{
		using (VerticalLabel label = new VerticalLabel("WWWWWWWW", true))
		{
			label.Size = new Size(120, 20);
			Assert.Equal(new Size(20, 120), label.Size);
			Bitmap bitmap = new Bitmap(label.Width, label.Height);
			label.DrawToBitmap(bitmap, new Rectangle(0, 0, label.Width, label.Height));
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

	[Fact]
	public void TableLoaderInterpolatesBetweenGivenPoints()
	{
		string path = Path.Combine(Path.GetTempPath(), "table.txt");
		File.WriteAllText(path, StringLookup.cqu(-1873794733) + "\n10 2\n13 8 -3\n");
		SampleTable table = new SampleTable();
		Assert.True(table.Load(path));
		Assert.Equal(4f, table.GetValue(11));
		Assert.Equal(6f, table.GetValue(12));
		Assert.Equal(8f, table.GetValue(6000));
		Assert.Equal(0f, table.GetValue(3));
		Assert.True(table.HasSecondaryValues());
		File.WriteAllText(path, StringLookup.cqu(-1873794733) + "\n10\n");
		Assert.False(table.Load(path));
		Assert.False(table.IsLoaded());
	}
}
