// The start: loads the boot scene and plays the commands of the file named on the command line,
// or of standard input.
using System;
using System.IO;

namespace Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host.Boot(null);
			using (TextReader reader = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
			{
				Host.Play(reader);
			}
			return 0;
		}
	}
}
