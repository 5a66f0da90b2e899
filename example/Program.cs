using System;

namespace SCTX
{
	internal class Program
	{
		// Prints the command-line arguments as one paragraph, then as bulleted items, then
		// their count with "done" at the right edge, and waits for a key.
		private static void Main(string[] args)
		{
			Utils.WriteLine(2, string.Join(" ", args));
			foreach (string arg in args)
				Utils.WriteLine(4, '*', arg);
			Console.Write("  " + args.Length + " items");
			Utils.WriteLineRight("done");
			Utils.WaitKey("  Press any key to exit");
		}
	}
}
