/*
 * Wraps one image file in an AlphaPictureBox sized to the bitmap's pixels, and keeps the given
 * path so callers can compare it.
 */
using AlphaMobileControls;
using System.Drawing;

namespace draveDor.Classes
{
	public class draveDorMapImage
	{
		public string Path { get; private set; }
		public AlphaPictureBox Image { get; private set; }

		public draveDorMapImage(string p_sPath)
		{
			Image = new AlphaPictureBox();
			Bitmap imageBitmap = new Bitmap(p_sPath.Replace('\\', System.IO.Path.DirectorySeparatorChar));
			Image.Size = imageBitmap.Size;
			// The Bitmap is needed only for its size, so it is released at once.
			imageBitmap.Dispose();
			imageBitmap = null;
			Image.Image = AlphaImage.CreateFromFile(p_sPath);
			Path = p_sPath;
		}
	}
}
