using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace App.Core
{
    /// <summary>
    /// Reads the program's strings from the string table shipped with it, ResourceStrings.txt:
    /// one string a line, after its offset and a tab.
    /// </summary>
    public static class ResourceLocator
    {
        /// <summary>
        /// Lazy loads the table once. By default it is thread-safe.
        /// </summary>
        private static readonly Lazy<Dictionary<int, string>> _Strings = new Lazy<Dictionary<int, string>>(LoadStrings);

        /// <summary>
        /// Gets the string at that offset of the table.
        /// </summary>
        public static string GetString(int offset)
        {
            // An offset that is not in the table throws KeyNotFoundException.
            return _Strings.Value[offset];
        }

        private static Dictionary<int, string> LoadStrings()
        {
            Dictionary<int, string> strings = new Dictionary<int, string>();
            // The resource name must match exactly. A missing resource makes the StreamReader
            // constructor throw.
            using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("ResourceStrings.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Splitting into at most two parts keeps tabs inside the string. A line
                    // without a tab, an offset that is not a number, or a repeated offset throws.
                    string[] parts = line.Split('\t', 2);
                    strings.Add(int.Parse(parts[0]), parts[1]);
                }
            }

            return strings;
        }
    }

    /// <summary>
    /// The lookups that <see cref="DevicePresenter"/> fills from the string table once.
    /// </summary>
    public static class LookupCaches
    {
        /// <summary>
        /// Gets or sets the index of each model number in the table.
        /// </summary>
        public static Dictionary<string, int> ModelNumbers { get; set; }

        /// <summary>
        /// Gets or sets the index of each product type in the table.
        /// </summary>
        public static Dictionary<string, int> ProductTypes { get; set; }
    }
}
