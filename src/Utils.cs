/*
 * Console output helpers: a blinking key prompt, right-aligned text, and two word-wrapping writers
 * that indent continuation rows to a depth, switch colors through escape tokens and shorten
 * over-long words with an ellipsis. The writers share one lock so each call's output reaches the
 * console as a unit. The wrapping writers build rows in a StringBuilder, flush it whenever the
 * color changes, and pad the last row with spaces to the buffer width.
 */
using System;
using System.Text;
using System.Threading;

namespace SCTX
{
	internal class Utils
	{
		/// <summary>
		/// Taken by every writer below so concurrent callers cannot interleave partial lines.
		/// </summary>
		private static object sync = new object();

		public static void WaitKey(string message)
		{
			ConsoleColor savedColor = Console.ForegroundColor;
			Console.ForegroundColor = ConsoleColor.Green;
			// The carriage return brings the cursor back to the row start, so each redraw
			// overwrites the previous one in place.
			message += '\r';
			while (!Console.KeyAvailable)
			{
				// Alternating Green and DarkGreen every 250 ms makes the prompt blink until a key
				// is available.
				switch (Console.ForegroundColor)
				{
					case ConsoleColor.DarkGreen:
						Console.ForegroundColor = ConsoleColor.Green;
						break;
					case ConsoleColor.Green:
						Console.ForegroundColor = ConsoleColor.DarkGreen;
						break;
				}
				Console.Write(message);
				Thread.Sleep(250);
			}
			Console.ForegroundColor = savedColor;
			WriteLine();
		}

		public static void WriteLine()
		{
			lock (sync)
			{
				// Pads with spaces from the cursor to the buffer width, erasing leftover text on
				// the current row.
				Console.Write(new string(' ', Console.BufferWidth - Console.CursorLeft));
			}
		}

		public static void WriteLineRight(string text)
		{
			lock (sync)
			{
				// Leaves the last column for a trailing space; e.g. width 80, cursor 0 and a
				// 10-char text give 69 spaces, the text, then one space.
				Console.Write(
					new string(' ', Console.BufferWidth - Console.CursorLeft - 1 - text.Length)
					+ text + ' ');
			}
		}

		public static void WriteLine(int depth, string text)
		{
			lock (sync)
			{
				int BufferWidth = Console.BufferWidth;

				int newCursor = Console.CursorLeft;
				bool needToBreak = false;
				ConsoleColor newColor = Console.ForegroundColor;

				string[] split = text.Split(new char[] { ' ' }, StringSplitOptions.None);

				StringBuilder builder = new StringBuilder();

				// Write first blanks
				if (depth > 0)
				{
					builder.Append(' ', depth);
					newCursor = depth;
				}

				for (int index = 0; index < split.Length; index++)
				{
					string str = split[index];
					if (needToBreak)
						needToBreak = false;

					// Parse color 
					if (str.StartsWith("\x1b", StringComparison.Ordinal) && str.Length >= 2)
					{
						// A token starting with ESC picks a color from its second char, '@' giving
						// Black (0) and 'O' White (15); text after those two chars is written
						// without a leading space.
						ConsoleColor c = (ConsoleColor)(str[1] - '@');
						if (newColor != c)
						{
							newColor = c;
							// Text gathered so far is flushed before the switch so it keeps the
							// previous color.
							Console.Write(builder.ToString());
							Console.ForegroundColor = c;
							builder.Clear();
						}

						if (str.Length == 2)
							continue;

						// Skip 2 chars
						needToBreak = true;
						str = str.Substring(2);
					}

					// Reduce length if too big
					int length = str.Length;
					if (length > BufferWidth * 2 / 3)
					{
						// Keeps both ends of an over-long word around an ellipsis; e.g. width 80,
						// cursor 10 and a 60-char word give threshold min(35, 26) - 3 = 23 and a
						// 49-char result.
						int threshold = Math.Min((BufferWidth - newCursor) / 2, BufferWidth / 3) - 3;
						// Near the edge the word wraps, so it is shortened for the row at depth.
						if (threshold < 1)
							threshold = Math.Min((BufferWidth - depth) / 2, BufferWidth / 3) - 3;
						str = str.Substring(0, threshold) + "..." + str.Substring(length - threshold);
						length = str.Length;
					}

					// CR+depth if too long
					if ((newCursor > depth && length + 1 + newCursor >= BufferWidth)
						|| (newCursor == depth && length + newCursor >= BufferWidth))
					{
						// The +1 above counts the separating space needed once the row holds text;
						// wrapping pads the row to its end, then indents the next row by depth.
						builder.Append(' ', BufferWidth - newCursor);
						builder.Append(' ', depth);
						newCursor = depth;
					}

					// Add one space
					if (newCursor > depth && !needToBreak)
					{
						builder.Append(' ');
						newCursor++;
					}

					// Add text
					builder.Append(str);
					newCursor += length;
				}

				// Erase the end of the line
				builder.Append(' ', BufferWidth - newCursor);
				Console.Write(builder.ToString());
			}
		}

		public static void WriteLine(int depth, char dot, string text)
		{
			lock (sync)
			{
				int BufferWidth = Console.BufferWidth;

				int newCursor = Console.CursorLeft;
				bool needToBreak = false;
				ConsoleColor newColor = Console.ForegroundColor;

				string[] split = text.Split(new char[] { ' ' }, StringSplitOptions.None);

				StringBuilder builder = new StringBuilder();

				// Write first blanks
				if (depth > 0)
				{
					// Puts the dot two columns left of the text column, followed by a space, so
					// the prefix spans depth columns.
					builder.Append(' ', depth - 2);
					builder.Append(dot);
					builder.Append(' ');
					newCursor = depth;
				}

				for (int index = 0; index < split.Length; index++)
				{
					string str = split[index];
					if (needToBreak)
						needToBreak = false;

					// Parse color 
					if (str.StartsWith("\x1b", StringComparison.Ordinal) && str.Length >= 2)
					{
						// Same handling as the undotted overload; continuation rows get plain
						// indentation without the dot.
						ConsoleColor c = (ConsoleColor)(str[1] - '@');
						if (newColor != c)
						{
							newColor = c;
							Console.Write(builder.ToString());
							Console.ForegroundColor = c;
							builder.Clear();
						}

						if (str.Length == 2)
							continue;

						// Skip 2 chars
						needToBreak = true;
						str = str.Substring(2);
					}

					// Reduce length if too big
					int length = str.Length;
					if (length > BufferWidth * 2 / 3)
					{
						int threshold = Math.Min((BufferWidth - newCursor) / 2, BufferWidth / 3) - 3;
						// Near the edge the word wraps, so it is shortened for the row at depth.
						if (threshold < 1)
							threshold = Math.Min((BufferWidth - depth) / 2, BufferWidth / 3) - 3;
						str = str.Substring(0, threshold) + "..." + str.Substring(length - threshold);
						length = str.Length;
					}

					// CR+depth if too long
					if ((newCursor > depth && length + 1 + newCursor >= BufferWidth)
						|| (newCursor == depth && length + newCursor >= BufferWidth))
					{
						builder.Append(' ', BufferWidth - newCursor);
						builder.Append(' ', depth);
						newCursor = depth;
					}

					// Add one space
					if (newCursor > depth && !needToBreak)
					{
						builder.Append(' ');
						newCursor++;
					}

					// Add text
					builder.Append(str);
					newCursor += length;
				}

				// Erase the end of the line
				builder.Append(' ', BufferWidth - newCursor);
				Console.Write(builder.ToString());
			}
		}
	}
}
