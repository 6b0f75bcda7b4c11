// Stand-in for WMI's System.Management (Mono's ManagementObjectSearcher.Get() throws
// NotImplementedException): answers "SELECT * FROM Win32_OperatingSystem" (Locale, Version) and
// "SELECT * FROM Win32_ComputerSystem" (Manufacturer, Model, CurrentTimeZone, TotalPhysicalMemory)
// from this machine.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher : Component
    {
        private readonly string _className;

        public ManagementObjectSearcher(string queryString)
        {
            // Only the last word of the query is kept, as the class name, so a property list or a
            // WHERE clause is ignored here, while WMI honours them.
            _className = queryString.Split(' ').Last();
        }

        public ManagementObjectCollection Get()
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            switch (_className)
            {
                case "Win32_OperatingSystem":
                    // WMI gives the locale as a hexadecimal language id string, such as "0409".
                    properties["Locale"] = CultureInfo.CurrentCulture.LCID.ToString("X4");
                    properties["Version"] = Environment.OSVersion.Version.ToString();
                    break;
                case "Win32_ComputerSystem":
                    properties["Manufacturer"] = ReadDmi("sys_vendor");
                    properties["Model"] = ReadDmi("product_name");
                    properties["CurrentTimeZone"] = (short)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
                    properties["TotalPhysicalMemory"] = (ulong)1024 * ulong.Parse(File.ReadAllLines("/proc/meminfo")
                        .First(l => l.StartsWith("MemTotal:")).Split(' ').Where(s => s.Length > 0).ElementAt(1));
                    break;
                default:
                    throw new NotSupportedException("This stand-in does not answer " + _className);
            }
            return new ManagementObjectCollection(new[] { new ManagementBaseObject(properties) });
        }

        private static string ReadDmi(string name)
        {
            string file = Path.Combine("/sys/class/dmi/id", name);
            return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
        }
    }

    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> _properties;

        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        public object this[string propertyName]
        {
            // A property this stub did not set throws KeyNotFoundException, whereas
            // System.Management throws ManagementException for a property the class does not have.
            get { return _properties[propertyName]; }
        }
    }

    public class ManagementObjectCollection : IDisposable
    {
        private readonly ManagementBaseObject[] _objects;

        internal ManagementObjectCollection(ManagementBaseObject[] objects)
        {
            _objects = objects;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(_objects);
        }

        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator : IDisposable
        {
            private readonly ManagementBaseObject[] _objects;
            private int _index = -1;

            internal ManagementObjectEnumerator(ManagementBaseObject[] objects)
            {
                _objects = objects;
            }

            public ManagementBaseObject Current
            {
                get { return _objects[_index]; }
            }

            public bool MoveNext()
            {
                return ++_index < _objects.Length;
            }

            public void Dispose()
            {
            }
        }
    }
}
