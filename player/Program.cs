/*
 * Reads option pairs, boots a Device with the data folder, save folder and scene, then runs one
 * command per line from the input file or standard input until it ends; argument, format and
 * invalid-operation errors are printed and the loop goes on.
 */
using System;
using System.IO;

// dotnet run --project player -- [--scene 0|scene1|2|editor] [--data DIR] [--save DIR] [--input FILE]
static class Program
{
	static int Main(string[] args)
	{
		string scene = "0", data = null, input = null;
		string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".overthetop");
		// A trailing option without a value is dropped, and an unknown option exits with code 2
		// before anything boots.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--scene": scene = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--save": save = args[i + 1]; break;
				case "--input": input = args[i + 1]; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		var device = Device.Boot(data ?? Device.ShippedData(), save, scene);
		TextReader commands = input == null ? Console.In : new StreamReader(input);
		string line;
		while ((line = commands.ReadLine()) != null)
		{
			try
			{
				if (!device.Run(line)) Console.Error.WriteLine("unknown command: " + line);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
			{
				Console.Error.WriteLine(line + ": " + e.Message);
			}
		}
		return 0;
	}
}
