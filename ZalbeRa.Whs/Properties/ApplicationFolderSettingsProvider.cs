/*
 * Stores each settings class's values as name/value pairs in an XML file, read whole on every get
 * and rewritten whole on every save. Reads and writes in this process go through one static lock.
 * A save reloads the file first and overwrites only the changed values, so values saved by others
 * before that reload are kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZalbeRa.Whs.Properties
{
	/// <summary>
	/// Keeps settings in the application's folder, one file per settings class
	/// (&lt;class full name&gt;.settings.xml). Save stores the changed values; a value that was never
	/// saved reads its default.
	/// </summary>
	public class ApplicationFolderSettingsProvider : SettingsProvider
	{
		private static readonly object _fileLock = new object();

		public override string ApplicationName { get; set; }

		public override void Initialize(string name, NameValueCollection config)
		{
			base.Initialize(string.IsNullOrEmpty(name) ? GetType().Name : name, config);
		}

		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
		{
			Dictionary<string, string> stored = Load(context);
			SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
			foreach (SettingsProperty property in collection)
			{
				SettingsPropertyValue value = new SettingsPropertyValue(property);
				string serialized;
				if (stored.TryGetValue(property.Name, out serialized))
					value.SerializedValue = serialized;
				// Marked clean, so a save writes back only the values the program changed.
				value.IsDirty = false;
				values.Add(value);
			}
			return values;
		}

		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
		{
			lock (_fileLock)
			{
				Dictionary<string, string> stored = Load(context);
				foreach (SettingsPropertyValue value in collection)
				{
					if (value.IsDirty)
						stored[value.Name] = Convert.ToString(value.SerializedValue);
				}
				string file = FileOf(context);
				// The new content goes to a side file that then replaces or becomes the real file,
				// so a reader never finds it half written.
				string newFile = file + ".new";
				new XElement("settings", stored.Select(p => new XElement("setting", new XAttribute("name", p.Key), p.Value)))
					.Save(newFile);
				if (File.Exists(file))
					File.Replace(newFile, file, null);
				else
					File.Move(newFile, file);
			}
		}

		private static Dictionary<string, string> Load(SettingsContext context)
		{
			lock (_fileLock)
			{
				string file = FileOf(context);
				if (!File.Exists(file))
					return new Dictionary<string, string>();
				// Two settings with the same name, or one without a name attribute, make
				// ToDictionary throw.
				return XElement.Load(file).Elements("setting")
					.ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
			}
		}

		private static string FileOf(SettingsContext context)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, context["GroupName"] + ".settings.xml");
		}
	}
}
