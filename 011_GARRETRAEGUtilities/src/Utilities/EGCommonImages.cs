using System.Drawing;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// The images the programs share. The art is not shipped: each is a blank placeholder.
	/// </summary>
	public static class EGCommonImages
	{
		public enum IMAGEID
		{
			IMAGE_EG32POINT3
		}

		/// <summary>
		/// The icon of that image in the size asked for.
		/// </summary>
		public static Icon GetIcon(IMAGEID id, int nWidth, int nHeight)
		{
			using (Bitmap blank = new Bitmap(nWidth, nHeight))
			{
				return Icon.FromHandle(blank.GetHicon());
			}
		}
	}
}
