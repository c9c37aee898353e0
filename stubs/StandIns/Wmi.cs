// Stand-in for WMI (System.Management), which Mono does not implement (its ManagementClass throws
// NotImplementedException). Only the members that the program calls; the three WMI classes it asks for answer from
// this machine: Win32_Processor (ProcessorId from the first processor of /proc/cpuinfo), Win32_DiskDrive (Model from
// /sys/block/*/device/model) and Win32_NetworkAdapterConfiguration (IPEnabled and IPAddress of each network
// interface but loopback). Other classes have no instances.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> instances = new List<ManagementObject>();
            if (string.Equals(path, "Win32_Processor", StringComparison.OrdinalIgnoreCase))
            {
                string[] keys = { "vendor_id", "cpu family", "model", "stepping", "CPU implementer", "CPU variant", "CPU part", "CPU revision" };
                string id = "";
                foreach (string line in File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim() != ""))
                {
                    string[] pair = line.Split(new[] { ':' }, 2);
                    if (pair.Length == 2 && keys.Contains(pair[0].Trim()))
                    {
                        id += pair[1].Trim().Replace("0x", "").ToUpperInvariant();
                    }
                }
                instances.Add(new ManagementObject("ProcessorId", id));
            }
            else if (string.Equals(path, "Win32_DiskDrive", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string disk in Directory.GetDirectories("/sys/block").OrderBy(d => d))
                {
                    string model = Path.Combine(disk, "device", "model");
                    if (File.Exists(model))
                    {
                        instances.Add(new ManagementObject("Model", File.ReadAllText(model).Trim()));
                    }
                }
            }
            else if (string.Equals(path, "Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        string[] addresses = adapter.GetIPProperties().UnicastAddresses.Select(a => a.Address)
                            .OrderBy(a => a.AddressFamily != AddressFamily.InterNetwork).Select(a => a.ToString()).ToArray();
                        instances.Add(new ManagementObject("IPEnabled", adapter.OperationalStatus == OperationalStatus.Up && addresses.Length > 0,
                            "IPAddress", addresses));
                    }
                }
            }
            return new ManagementObjectCollection(instances);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> instances;

        internal ManagementObjectCollection(List<ManagementObject> instances)
        {
            this.instances = instances;
        }

        public IEnumerator GetEnumerator()
        {
            return instances.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        public ManagementObject(params object[] namesAndValues)
        {
            Properties = new PropertyDataCollection();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                Properties.Add((string)namesAndValues[i], namesAndValues[i + 1]);
            }
        }

        public PropertyDataCollection Properties { get; private set; }

        public object this[string propertyName]
        {
            get { return Properties[propertyName].Value; }
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string name, object value)
        {
            properties[name] = new PropertyData { Value = value };
        }

        public PropertyData this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }

    public class PropertyData
    {
        public object Value { get; internal set; }
    }
}
