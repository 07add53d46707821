using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace resource_handler
{
	/// <summary>
	/// The GUI strings of one language, read from its resource file: one "NAME=text" a line,
	/// where "\n" in the text stands for a line break. Blank lines and lines starting with '#'
	/// are skipped.
	/// </summary>
	public class CResourceHandler
	{
		private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public CResourceHandler(string resourceFile)
		{
			foreach (string line in File.ReadAllLines(resourceFile, Encoding.UTF8))
			{
				int separator = line.IndexOf('=');
				if (line.Length == 0 || line[0] == '#' || separator <= 0)
				{
					continue;
				}
				strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", Environment.NewLine);
			}
		}

		/// <summary>
		/// The string of that name; empty when the file has none.
		/// </summary>
		public string GetString(string name)
		{
			string value;
			return (name != null && strings.TryGetValue(name, out value)) ? value : string.Empty;
		}
	}
}
