// Stand-in for the engine's PlayerPrefs: kept in a file that the setting PLAYERPREFS_FILE names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		public static string FilePath()
		{
			return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
		}

		static Dictionary<string, object> Values()
		{
			if (sValues != null) return sValues;
			sValues = new Dictionary<string, object>();
			if (File.Exists(FilePath()))
				foreach (string line in File.ReadAllLines(FilePath()))
				{
					string[] p = line.Split('\t');
					if (p.Length == 3)
						sValues[Unescape(p[0])] = p[1] == "i" ? int.Parse(p[2]) : Unescape(p[2]);
				}
			return sValues;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		static void Save()
		{
			File.WriteAllLines(FilePath(), sValues.Select(kv => Escape(kv.Key) + "\t" + (kv.Value is int ? "i" : "s") + "\t" + (kv.Value is int i ? i.ToString() : Escape((string)kv.Value))));
		}

		/// <summary>Reads the file again on the next use.</summary>
		internal static void Reload() { sValues = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Values().TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			// Writes the whole file on every set; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values()[key] = value ?? string.Empty;
			Save();
		}

		/// <summary>Every key and value, for the host's prefs command.</summary>
		public static IEnumerable<string> Dump() { return Values().OrderBy(kv => kv.Key).Select(kv => kv.Key + " = " + kv.Value); }
	}
}
