/*
 * Tests Utils' console writers by capturing Console.Out and comparing the text with strings built
 * from the buffer width W. Each expectation pads every row with blanks to exactly W columns and
 * continues wrapped text at the given depth. Words longer than a threshold are expected to be cut
 * to a head, "...", and a tail.
 */
using System;
using System.IO;
using Xunit;

namespace SCTX
{
	// Expectations derive from Console.BufferWidth; with output redirected Console.CursorLeft is 0.
	public class UtilsTests
	{
		/// <summary>
		/// Read once, when the type initializes, so every expected width in one run uses the same
		/// W.
		/// </summary>
		private static readonly int W = Console.BufferWidth;

		private static string Blanks(int count)
		{
			return new string(' ', count);
		}

		// Runs the action with Console.Out captured, then puts back Console.Out and the color.
		private static string Capture(Action action)
		{
			TextWriter savedOut = Console.Out;
			ConsoleColor savedColor = Console.ForegroundColor;
			StringWriter writer = new StringWriter();
			Console.SetOut(writer);
			try
			{
				action();
			}
			finally
			{
				Console.SetOut(savedOut);
				// Restored because the color-word test leaves the foreground red.
				Console.ForegroundColor = savedColor;
			}
			return writer.ToString();
		}

		[Fact]
		public void WriteLineJoinsWordsAndWrapsAWordThatWouldReachTheEdge()
		{
			string a = new string('a', W / 3);
			// Ends exactly at the edge if kept on the first row.
			string b = new string('b', W - 7 - a.Length);
			string output = Capture(() => Utils.WriteLine(2, "one " + a + " " + b));
			// Here 2 + "one " + a + space + b totals exactly W, so b is expected on the next row
			// and the first row is blanked to the edge.
			Assert.Equal("  one " + a + Blanks(W - 6 - a.Length) + "  " + b + Blanks(W - 2 - b.Length), output);
		}

		[Fact]
		public void WriteLineColorWordsSetTheColorAndJoinTheirRest()
		{
			ConsoleColor color = ConsoleColor.Black;
			string output = Capture(() =>
			{
				Utils.WriteLine(2, "a \x1bL b \x1bLc");
				color = Console.ForegroundColor;
			});
			Assert.Equal(ConsoleColor.Red, color);
			// The escape words print nothing, but the following word is joined without a space.
			Assert.Equal("  a bc" + Blanks(W - 6), output);
		}

		[Fact]
		public void WriteLineShortensAWordLongerThanTwoThirdsOfTheWidth()
		{
			char[] chars = new char[W];
			for (int index = 0; index < W; index++)
				chars[index] = (char)('0' + index % 75);
			string word = new string(chars);
			// For W = 80, Math.Min(39, 26) - 3 = 23, giving a 49-column word.
			int threshold = Math.Min((W - 2) / 2, W / 3) - 3;
			string shortened = word.Substring(0, threshold) + "..." + word.Substring(W - threshold);
			string output = Capture(() => Utils.WriteLine(2, word));
			Assert.Equal("  " + shortened + Blanks(W - 2 - shortened.Length), output);
			// With 4 columns left on the row, the word is shortened for the next row, at depth.
			string a = new string('a', W / 2);
			string b = new string('b', W - 7 - a.Length);
			output = Capture(() => Utils.WriteLine(2, a + " " + b + " " + word));
			// For W = 80, 2 + 40 + 1 + 33 = 76, leaving the 4 blanks.
			Assert.Equal("  " + a + " " + b + Blanks(4) + "  " + shortened + Blanks(W - 2 - shortened.Length), output);
		}

		[Fact]
		public void WriteLineWithDotPutsTheDotBeforeTheTextAndWrapsAtDepth()
		{
			string a = new string('a', W / 2);
			string b = new string('b', W / 2);
			string output = Capture(() => Utils.WriteLine(4, '*', "one " + a + " " + b));
			// "  * " fills the first 4 columns, matching the wrap depth.
			Assert.Equal("  * one " + a + Blanks(W - 8 - a.Length) + "    " + b + Blanks(W - 4 - b.Length), output);
			// A long word with 4 columns left on the row is shortened for the next row, at depth.
			string c = new string('c', W - 9 - a.Length);
			int threshold = Math.Min((W - 4) / 2, W / 3) - 3;
			string shortened = new string('d', threshold) + "..." + new string('d', threshold);
			output = Capture(() => Utils.WriteLine(4, '*', a + " " + c + " " + new string('d', W)));
			Assert.Equal("  * " + a + " " + c + Blanks(4) + "    " + shortened + Blanks(W - 4 - shortened.Length), output);
		}

		[Fact]
		public void WriteLineRightEndsOneColumnShortOfTheEdge()
		{
			// Ends at column W - 1, and its trailing space fills the last column.
			Assert.Equal(Blanks(W - 5) + "done ", Capture(() => Utils.WriteLineRight("done")));
			Assert.Throws<ArgumentOutOfRangeException>(() => Capture(() => Utils.WriteLineRight(new string('x', W))));
		}

		[Fact]
		public void WriteLineBlanksToTheEdge()
		{
			Assert.Equal(Blanks(W), Capture(() => Utils.WriteLine()));
		}
	}
}
