// Stand-in of the ElreVia host IDE: option storage, user options kept in ~/.elrevia-standin/options.txt. Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PELTELOR.ElreVia.Core.Options
{
	public enum OptionRoot { User }

	public interface IOptionKey
	{
		IOptionKey CreateSubKey(string name);
		bool HasValue(string name, Type type);
		object this[string name] { get; set; }
	}

	public interface IOptionStorage
	{
		IOptionKey GetRootKey(OptionRoot root);
	}

	/// <summary>Values are stored per full key path, one line each: path TAB type TAB escaped value.</summary>
	public class OptionStorage : IOptionStorage
	{
		public static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".elrevia-standin", "options.txt");

		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public OptionStorage()
		{
			if (!File.Exists(FilePath))
				return;
			foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
				_values[f[0]] = Convert.ChangeType(Uri.UnescapeDataString(f[2]), Type.GetType(f[1]) ?? typeof(string));
		}

		public IOptionKey GetRootKey(OptionRoot root) => new Key(this, root.ToString());

		void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, _values.Select(kv => kv.Key + "\t" + kv.Value.GetType().FullName + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value))));
		}

		class Key : IOptionKey
		{
			readonly OptionStorage _storage;
			readonly string _path;
			public Key(OptionStorage storage, string path) { _storage = storage; _path = path; }

			public IOptionKey CreateSubKey(string name) => new Key(_storage, _path + "/" + name);

			public bool HasValue(string name, Type type)
			{
				object v;
				return _storage._values.TryGetValue(_path + "/" + name, out v) && type.IsInstanceOfType(v);
			}

			public object this[string name]
			{
				get
				{
					object v;
					return _storage._values.TryGetValue(_path + "/" + name, out v) ? v : null;
				}
				set
				{
					if (value == null)
						_storage._values.Remove(_path + "/" + name);
					else
						_storage._values[_path + "/" + name] = value;
					_storage.Save();
				}
			}
		}
	}
}
