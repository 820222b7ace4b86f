// Stand-in of Unity's Resources, read from the placeholder sheets in the output's Resources folder, and of
// PlayerPrefs, kept in the file named by PLAYERPREFS_FILE or in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object[]> loaded = new Dictionary<string, Object[]>();

		/// <summary>
		/// The sheet &lt;path&gt;.txt as a Texture2D, then one Sprite for each of its lines; none where there is
		/// no sheet.
		/// </summary>
		public static Object[] LoadAll(string path)
		{
			if(!loaded.TryGetValue(path, out Object[] assets))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				assets = new Object[0];
				if(File.Exists(file))
				{
					IEnumerable<Object> sprites = File.ReadAllLines(file).Where(line => line.Length > 0).Select(line => new Sprite { name = line });
					assets = new Object[] { new Texture2D(0, 0, TextureFormat.RGB24, false) { name = path } }.Concat(sprites).ToArray();
				}
				loaded[path] = assets;
			}
			return assets;
		}

		public static T Load<T>(string path) where T : Object
		{
			return LoadAll(path).OfType<T>().FirstOrDefault();
		}
	}

	public static class PlayerPrefs
	{
		private static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");

		private static Dictionary<string, int> values;

		private static Dictionary<string, int> Values
		{
			get
			{
				if(values == null)
				{
					values = new Dictionary<string, int>();
					if(!string.IsNullOrEmpty(file) && File.Exists(file))
					{
						foreach(string line in File.ReadAllLines(file).Where(line => line.Contains('=')))
							values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		private static void Save()
		{
			if(!string.IsNullOrEmpty(file))
				File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}
}
