// Stand-in for the framework's System.Management (WMI), which cannot be had off Windows.
// Compiled into lgGetHwIDs when it is not built on Windows; holds only the types and members
// lgGetHwIDs calls. It serves the instances of the class named in a query's FROM clause from a
// plain text file named by the environment variable WMI_DATA:
//   [Win32_PnPEntity]               starts one instance of that class
//   Name=text                       a string property
//   Name:uint32=28                  a number (UInt32, as WMI gives uint32 properties)
//   Name[]=text                     one element of a string array (repeat the line for more)
// Blank lines and lines starting with # are skipped; a property not written is null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public enum ImpersonationLevel
    {
        Impersonate = 3
    }

    public class ConnectionOptions
    {
        public TimeSpan Timeout { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
    }

    public class ManagementScope
    {
        internal List<KeyValuePair<string, ManagementObject>> Instances;

        public ManagementScope(string path, ConnectionOptions options)
        {
        }

        // Reads the data file: every instance with the name of its class.
        public void Connect()
        {
            Instances = new List<KeyValuePair<string, ManagementObject>>();
            ManagementObject mo = null;
            foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable("WMI_DATA")))
            {
                string l = line.Trim();
                if (l == "" || l.StartsWith("#")) { continue; }
                if (l.StartsWith("[") && l.EndsWith("]"))
                {
                    mo = new ManagementObject();
                    Instances.Add(new KeyValuePair<string, ManagementObject>(l.Substring(1, l.Length - 2).Trim(), mo));
                    continue;
                }
                int i = line.IndexOf('=');
                string name = line.Substring(0, i).Trim();
                string value = line.Substring(i + 1);
                if (name.EndsWith("[]"))
                {
                    name = name.Substring(0, name.Length - 2);
                    string[] old = (string[])mo[name] ?? new string[0];
                    string[] values = new string[old.Length + 1];
                    old.CopyTo(values, 0);
                    values[old.Length] = value;
                    mo.Properties[name] = values;
                }
                else if (name.EndsWith(":uint32"))
                {
                    mo.Properties[name.Substring(0, name.Length - 7).Trim()] = UInt32.Parse(value.Trim());
                }
                else
                {
                    mo.Properties[name] = value;
                }
            }
        }
    }

    public class ObjectQuery
    {
        public string QueryString;

        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }
    }

    public class ManagementObjectSearcher
    {
        ManagementScope scope;
        ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        // WQL "SELECT <properties> FROM <class>": the instances of <class>, in the file's order.
        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(query.QueryString, @"^\s*SELECT\s+.+?\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!m.Success) { throw new NotSupportedException("WMI stand-in: query not understood: " + query.QueryString); }
            ManagementObjectCollection moc = new ManagementObjectCollection();
            foreach (var instance in scope.Instances)
            {
                if (String.Equals(instance.Key, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase)) { moc.Objects.Add(instance.Value); }
            }
            return moc;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        internal List<ManagementObject> Objects = new List<ManagementObject>();

        public IEnumerator GetEnumerator()
        {
            return Objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                object value;
                Properties.TryGetValue(propertyName, out value);
                return value;
            }
        }
    }
}
