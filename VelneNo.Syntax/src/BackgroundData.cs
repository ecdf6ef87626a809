/*
 * Stores a background color for each integer position as a sorted list of inclusive runs, so a
 * long stretch of one color takes a single entry. Positions outside every run read as Color.Empty,
 * and writing Empty clears a position instead of storing it. The single-position setter keeps the
 * runs sorted, non-overlapping and merged with equal-colored neighbors, and Slice, CopyTo and the
 * range setter go through it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VelneNo.Syntax
{
	public class BackgroundData
	{
		private class BackgroundDataItem
		{
			public int From;
			public int To;
			public Color Color;

			public BackgroundDataItem(int from, int to, Color color)
			{
				From = from;
				To = to;
				Color = color;
			}
		}

		private List<BackgroundDataItem> _items;

		public int Length
		{
			get
			{
				if (_items != null && _items.Count > 0)
				{
					// The length is one past the end of the last run, so a single run over 3..7
					// gives 8.
					return _items[_items.Count - 1].To + 1;
				}
				return 0;
			}
		}

		public void Clear()
		{
			_items = null;
		}

		public BackgroundData Slice(int index, int length)
		{
			BackgroundData backgroundData = new BackgroundData();
			for (int i = 0; i < length; i++)
			{
				// Positions are renumbered from zero, and uncovered positions stay uncovered in
				// the copy.
				backgroundData[i] = this[index + i];
			}
			return backgroundData;
		}

		public void CopyTo(int sourceIndex, BackgroundData newBackgroundData, int targetIndex, int length)
		{
			for (int i = 0; i < length; i++)
			{
				// An uncovered source position clears the matching target position.
				newBackgroundData[targetIndex + i] = this[sourceIndex + i];
			}
		}

		public Color this[int index]
		{
			get
			{
				if (_items != null)
				{
					// The runs are sorted, so the search stops once the index falls before a run.
					foreach (BackgroundDataItem item in _items)
					{
						if (index >= item.From && index <= item.To)
						{
							return item.Color;
						}
						if (index < item.From)
						{
							break;
						}
					}
				}
				return Color.Empty;
			}
			set
			{
				if (_items == null)
				{
					_items = new List<BackgroundDataItem>();
				}
				int i;
				for (i = 0; i < _items.Count; i++)
				{
					BackgroundDataItem bgItem = _items[i];
					if (index < bgItem.From)
					{
						if (value.IsEmpty)
						{
							return;
						}
						_items.Insert(i, new BackgroundDataItem(index, index, value));
						break;
					}
					if (index == bgItem.From)
					{
						if (value.Equals(bgItem.Color))
						{
							return;
						}
						if (bgItem.From == bgItem.To)
						{
							if (value.IsEmpty)
							{
								_items.RemoveAt(i);
								return;
							}
							bgItem.Color = value;
							break;
						}
						// The run loses its first position, and the new color is inserted in front
						// of it.
						bgItem.From++;
						if (value.IsEmpty)
						{
							return;
						}
						_items.Insert(i, new BackgroundDataItem(index, index, value));
						break;
					}
					if (index == bgItem.To)
					{
						if (value.Equals(bgItem.Color))
						{
							return;
						}
						bgItem.To--;
						if (value.IsEmpty)
						{
							return;
						}
						_items.Insert(++i, new BackgroundDataItem(index, index, value));
						break;
					}
					// The index lies inside the run, so the run is split. For example, red 2..6
					// set to blue at 4 gives red 2..3, blue 4..4 and red 5..6.
					if (index < bgItem.To)
					{
						if (!value.Equals(bgItem.Color))
						{
							int to = bgItem.To;
							bgItem.To = index - 1;
							_items.Insert(i + 1, new BackgroundDataItem(index + 1, to, bgItem.Color));
							if (!value.IsEmpty)
							{
								_items.Insert(i + 1, new BackgroundDataItem(index, index, value));
							}
						}
						return;
					}
				}
				// The index lies past every run.
				if (i == _items.Count)
				{
					if (value.IsEmpty)
					{
						return;
					}
					_items.Add(new BackgroundDataItem(index, index, value));
				}
				// The changed run now sits at i. It is merged with its neighbors, so red 0..2, a
				// new red 3 and red 4..5 become one run 0..5.
				if (i > 0)
				{
					BackgroundDataItem a = _items[i - 1];
					BackgroundDataItem b = _items[i];
					if (a.To + 1 == b.From && a.Color.Equals(b.Color))
					{
						a.To = b.To;
						_items.RemoveAt(i);
						i--;
					}
				}
				if (i < _items.Count - 1)
				{
					BackgroundDataItem a = _items[i];
					BackgroundDataItem b = _items[i + 1];
					if (a.To + 1 == b.From && a.Color.Equals(b.Color))
					{
						a.To = b.To;
						_items.RemoveAt(i + 1);
					}
				}
			}
		}

		public Color this[int from, int to]
		{
			set
			{
				if (_items == null)
				{
					_items = new List<BackgroundDataItem>();
				}
				// The range starts at least one gap past the last run, so it is appended whole
				// without any merge check.
				if (_items.Count == 0 || _items[_items.Count - 1].To + 1 < from)
				{
					if (!value.IsEmpty)
					{
						_items.Add(new BackgroundDataItem(from, to, value));
					}
					return;
				}
				for (int i = from; i <= to; i++)
				{
					this[i] = value;
				}
			}
		}
	}
}
