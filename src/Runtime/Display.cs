/*
 * Holds one screen's size, position, colour depth and primary flag, and compares such records by
 * value so identical field sets count as the same display.
 */
using System.Windows.Forms;

namespace Runtime
{
	internal class Display
	{
		public int Width;
		public int Height;
		public int BoundX;
		public int BoundY;
		public int BPP;
		public bool IsPrimary;

		public Display()
		{
			Width = 0;
			Height = 0;
			BoundX = 0;
			BoundY = 0;
			BPP = 0;
			IsPrimary = false;
		}

		public Display(int w, int h, int bX, int bY, int bpp, bool isPrimary)
		{
			Width = w;
			Height = h;
			BoundX = bX;
			BoundY = bY;
			BPP = bpp;
			IsPrimary = isPrimary;
		}

		/// <summary>
		/// Compares all six fields rather than references, so two separately built records with
		/// equal values are equal.
		/// </summary>
		public static bool operator ==(Display a, Display b)
		{
			return
				a.Width == b.Width &&
				a.Height == b.Height &&
				a.BoundX == b.BoundX &&
				a.BoundY == b.BoundY &&
				a.BPP == b.BPP &&
				a.IsPrimary == b.IsPrimary;
		}

		public static bool operator !=(Display a, Display b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Returns false for null or non-Display objects, otherwise defers to the value comparison
		/// in ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if (!(obj is Display))
				return false;
			
			return this == (Display)obj;
		}

		/// <summary>
		/// Mixes the same six fields that == compares, so equal records always get equal hashes, as
		/// dictionaries and sets require.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = -1929041266;
			hashCode = hashCode * -1521134295 + Width.GetHashCode();
			hashCode = hashCode * -1521134295 + Height.GetHashCode();
			hashCode = hashCode * -1521134295 + BoundX.GetHashCode();
			hashCode = hashCode * -1521134295 + BoundY.GetHashCode();
			hashCode = hashCode * -1521134295 + BPP.GetHashCode();
			hashCode = hashCode * -1521134295 + IsPrimary.GetHashCode();
			return hashCode;
		}
	}
}
