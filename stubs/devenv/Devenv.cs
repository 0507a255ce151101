// Stand-in for Visual Studio .NET's devenv.exe, which is not rebuilt here.
// Called as devenv "<file>" /build <config>, /rebuild <config> or /clean, it prints one line
// naming the action, the configuration (if any) and the file, and builds nothing.

using System;
using System.IO;

namespace devenv
{
	class Devenv
	{
		static int Main(string[] args)
		{
			if(!File.Exists(args[0]))
			{
				Console.WriteLine("devenv: " + args[0] + " not found");
				return 1;
			}
			Console.WriteLine("devenv: " + String.Join(" ", args, 1, args.Length - 1).TrimStart('/') + " " + args[0]);
			return 0;
		}
	}
}
