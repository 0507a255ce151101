// C# Build Utility
//
// Recursively finds and builds all projects (or solutions) in the current working directory.
// The following command line arguments are accepted:
//
// 	buildSamples [configuration name] .. [configuration name] [solution] [clean]
//			Each configuration name is built in turn.
//			"solution" builds solution files instead of project files.
//			"clean" rebuilds instead of building; without a configuration name it cleans.
//

using System;
using System.IO;
using Microsoft.Win32;

namespace buildSamples
{
	class BuildSamples
	{
		private static String getBuildProgram()
		{
			RegistryKey HKLM = Registry.LocalMachine;
			RegistryKey rKey = HKLM.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\7.0");
			if(rKey == null)
			{
				Console.Error.WriteLine("Visual Studio .NET not found: no registry key HKLM\\SOFTWARE\\Microsoft\\VisualStudio\\7.0");
				Environment.Exit(1);
			}
			String installDir = (String) rKey.GetValue("InstallDir");
			rKey.Close();
			HKLM.Close();

			return installDir + "devenv.exe";
		}

		private class configOpts
		{
			public bool clean
			{
				get	{ return m_clean; }
				set { m_clean = value; }
			}

			public bool project
			{
				get { return m_project; }
				set { m_project = value; }
			}

			public string buildProgram
			{
				get { return m_prog; }
				set { m_prog = value; }
			}

			public void addConfig(string configName)
			{
				// Duplicate configuration names on the command line are built only once.
				if(!m_configs.Contains(configName))
					m_configs.Add(configName);
			}

			private void doBuild(string command)
			{
				// The command packs program path and arguments into one string joined by '?',
				// which cannot appear in a Windows path, so splitting here recovers exactly those
				// two parts.
				String[] cmds = command.Split('?');
				Console.WriteLine(cmds[0] + " " + cmds[1]);
				System.Diagnostics.Process p = new System.Diagnostics.Process();

				p.StartInfo = new System.Diagnostics.ProcessStartInfo(cmds[0], cmds[1]);
				p.StartInfo.UseShellExecute = false;
				p.Start();
				p.WaitForExit();
				p.Close();
			}

			public void buildProject(string projFile)
			{
				// Braces in the paths are doubled so that String.Format leaves them as they are.
				string commandLine = (m_prog
					+ "?\"" + projFile + "\"").Replace("{", "{{").Replace("}", "}}");

				if(this.m_clean)
				{
					// With configurations named, "clean" means a rebuild of each one; the {0}
					// placeholder is filled per configuration below.
					if(this.m_configs.Count > 0)
						commandLine += " /rebuild {0}";
					else
					{
						// With no configuration named, the clean runs once here and the loop below
						// does nothing.
						commandLine += " /clean";
						doBuild(String.Format(commandLine));
					}
				}
				else
					commandLine += " /build {0}";

				// Nothing is built when no configuration was named and clean is off.
				foreach(string configName in this.m_configs)	
					doBuild(String.Format(commandLine, configName));
			}

			public void ProcessDirectory(string targetDirectory)
			{
				string  pattern;
				if(m_project == true)
					pattern = "*.*proj";
				else
					pattern = "*.sln";

				// Process the list of files found in the directory.
				String[] fileEntries = Directory.GetFiles(targetDirectory, pattern);
				foreach(string fileName in fileEntries)
					ProcessFile(fileName);

				// Recurse into subdirectories of this directory.
				String[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
				foreach(string subdirectory in subdirectoryEntries)
					ProcessDirectory(subdirectory);
			}

			public void ProcessFile(string path)
			{
				buildProject(path);
			}

			private bool m_clean = false;
			private bool m_project = true;
			private string m_prog = null;
			private System.Collections.ArrayList m_configs = new System.Collections.ArrayList();
		}

		[STAThread]
		static void Main(string[] args)
		{
			configOpts opts = new configOpts();

			if(args.Length > 0)
			{
				foreach(string arg in args)
				{
					// Names are lowercased, so "Solution" and "CLEAN" are recognised, and
					// configuration names reach the build program in lowercase.
					switch(arg.ToLower())
					{
						case "clean":
							opts.clean = true;
							break;
						case "solution":
							opts.project = false;
							break;
						case "debug":
						case "release":
						// Any word other than clean or solution is taken as a configuration name.
						default:
							opts.addConfig(arg.ToLower());
							break;
					}	
				}

				// Looked up only after all arguments are read; a missing registry key fails here
				// before any build starts.
				opts.buildProgram = getBuildProgram();
				opts.ProcessDirectory(@".\");

			}
			else
				usage();
		}

		private static void usage()
		{
			Console.WriteLine("buildSamples [debug] [release] [named] [solution] [clean]\n");
			Console.WriteLine("Builds specified projects (*.*proj) in the current and");
			Console.WriteLine("all subdirectories.\n");
			Console.WriteLine("debug, release, named ... are optional and each indicates");
			Console.WriteLine("the configuration of each project to build.\n");
			Console.WriteLine("Solution indicates builds of solution files instead of projects.");
			Console.WriteLine("Clean indicates a rebuild instead of build.");
			Console.WriteLine("");
		}
	}
}
