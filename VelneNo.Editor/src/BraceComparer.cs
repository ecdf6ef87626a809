/*
 * Two comparers match a BraceItem's position against a Point: one orders by line, then column; the
 * other only reports whether the point lies after the item.
 */
using System;
using System.Collections;
using System.Drawing;

namespace VelneNo.Editor
{
	internal class BraceComparer : IComparer
	{
		public int Compare(object x, Object y)
		{
			Point p = ((BraceItem)x).Point;
			Point pp = (Point)y;

			if (pp.Y > p.Y || (pp.Y == p.Y && pp.X > p.X))
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
	}

	internal class BracePointComparer : IComparer
	{
		public int Compare(object x, Object y)
		{
			Point p = ((BraceItem)x).Point;
			Point pp = (Point)y;

			// Column breaks line ties: item (X 4, Y 2) against point (X 9, Y 2) gives -5.
			int n = p.Y - pp.Y;

			if (n == 0)
			{
				n = p.X - pp.X;
			}

			return n;
		}
	}

	internal struct BraceItem
	{
		public Point Point;
		public bool Open;

		public int BraceIndex;
	}
}
