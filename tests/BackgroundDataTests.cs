/*
 * Checks BackgroundData, which holds a background colour per text position, through its indexers
 * for one position and for a range, Length, Slice, CopyTo and Clear. The tests expect setting
 * Color.Empty to clear a position rather than store it, and expect Length to track one past the
 * last coloured position.
 */
using System.Drawing;
using VelneNo.Syntax;
using Xunit;

namespace VelneNo.Tests
{
	public class BackgroundDataTests
	{
		/// <summary>
		/// Renders positions 0 to length-1 as the first letter of each colour's name, or a dot
		/// where no colour is set. A length past data.Length shows how the uncoloured tail reads.
		/// </summary>
		private static string Read(BackgroundData data, int length)
		{
			string result = "";
			for (int i = 0; i < length; i++)
			{
				Color color = data[i];
				result += color.IsEmpty ? "." : color.Name.Substring(0, 1);
			}
			return result;
		}

		[Fact]
		public void ColoursPositionsAndRangesAndSlicesThem()
		{
			var data = new BackgroundData();
			// A range includes both ends, so this colours positions 1, 2 and 3.
			data[1, 3] = Color.Red;
			data[4] = Color.Blue;
			data[2] = Color.Green;

			Assert.Equal(".RGRB..", Read(data, 7));
			Assert.Equal(5, data.Length);
			// Slice takes a start and a count: positions 2, 3 and 4 give "GRB".
			Assert.Equal("GRB", Read(data.Slice(2, 3), 3));

			var copy = new BackgroundData();
			// Copies two positions from index 1 of data (R, G) to index 3 of copy, leaving copy's
			// positions 0 to 2 uncoloured.
			data.CopyTo(1, copy, 3, 2);
			Assert.Equal("...RG", Read(copy, 5));

			data.Clear();
			Assert.Equal(0, data.Length);
			Assert.Equal(".......", Read(data, 7));
		}

		[Fact]
		public void EmptyIsNeverStored()
		{
			var data = new BackgroundData();
			data[5] = Color.Red;
			data[5] = Color.Empty;
			Assert.Equal(0, data.Length);

			data[2, 4] = Color.Empty;
			data[7] = Color.Empty;
			Assert.Equal(0, data.Length);

			data[1, 3] = Color.Red;
			data[3] = Color.Empty;
			data[1] = Color.Empty;
			Assert.Equal("..R..", Read(data, 5));
			// Clearing both ends of the run 1 to 3 leaves only position 2, so Length shrinks to 3.
			Assert.Equal(3, data.Length);
		}

		[Fact]
		public void SettingInsideARunSplitsIt()
		{
			var data = new BackgroundData();
			data[3, 8] = Color.Red;
			data[5] = Color.Blue;
			data[7] = Color.Empty;

			// The blue at 5 and the gap at 7 split the red run 3 to 8 into three pieces; Length
			// stays 9 because 8 is still red.
			Assert.Equal("...RRBR.R.", Read(data, 10));
			Assert.Equal(9, data.Length);
		}

		[Fact]
		public void TouchingRunsOfOneColourMergeAndSplitAgain()
		{
			var data = new BackgroundData();
			data[3] = Color.Red;
			data[5] = Color.Red;
			data[4] = Color.Red;
			data[6, 7] = Color.Red;
			data[5] = Color.Empty;

			Assert.Equal("...RR.RR..", Read(data, 10));
		}

		[Fact]
		public void ARangePastAGapIsAppendedWhole()
		{
			var data = new BackgroundData();
			data[0, 1] = Color.Red;
			data[4, 6] = Color.Blue;
			data[2, 3] = Color.Green;

			Assert.Equal("RRGGBBB.", Read(data, 8));
			Assert.Equal(7, data.Length);
		}
	}
}
