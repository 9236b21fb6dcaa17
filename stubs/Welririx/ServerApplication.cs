// Stand-in for the Welririx platform: the application object (configuration, local strings, system settings).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using Welririx.Core;

namespace Welririx
{
    public partial class ServerApplication
    {
        /// <summary>The configuration sections by name.</summary>
        public static class ConfigContext
        {
            public static object GetConfig(string name)
            {
                return name == "MapDrawerDatasets" ? Welririx.Core.ConfigurationNew.Derived.GIS.MapDrawerDatasetsConfig.Current : null;
            }
        }

        public class Strings : Welririx.Core.ServerApplication.Strings { }
        public class SysConfig : Welririx.Core.ServerApplication.SysConfig { }

        /// <summary>Finds a file that ships in the stand-in's Data folder (beside the assembly).</summary>
        public static string DataFile(string name)
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(ServerApplication).Assembly.CodeBase).LocalPath);
            return new[] { Path.Combine(dir, "Data", name), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "Data", name) }
                .FirstOrDefault(File.Exists) ?? Path.Combine(dir, "Data", name);
        }
    }
}

namespace Welririx.Core.ServerApplication
{
    public class ServerApplication : Welririx.ServerApplication { }

    /// <summary>Local strings from Data/strings.txt; a missing key comes back as the key.</summary>
    public class Strings
    {
        private static Dictionary<string, string> m_oTable;

        private static Dictionary<string, string> Table
        {
            get
            {
                return m_oTable ?? (m_oTable = File.ReadAllLines(Welririx.ServerApplication.DataFile("strings.txt"))
                    .Where(l => l.Contains("=") && !l.StartsWith("#"))
                    .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1)));
            }
        }

        public static Result LoadLocalString(ref string value, string key) { return LoadLocalString(ref value, null, key); }

        public static Result LoadLocalString(ref string value, object owner, string key, params object[] args)
        {
            string text;
            bool found = Table.TryGetValue(key, out text);
            value = found ? (args != null && args.Length > 0 ? string.Format(text, args) : text) : key;
            return Result.Success;
        }
    }

    /// <summary>System settings (appSettings of web.config, else defaults).</summary>
    public class SysConfig
    {
        public static CultureInfo Culture
        {
            get { string c = ConfigurationManager.AppSettings["Culture"]; return string.IsNullOrEmpty(c) ? CultureInfo.CurrentCulture : new CultureInfo(c); }
        }

        public static int MaximumUnPagedLookups
        {
            get { int n; return int.TryParse(ConfigurationManager.AppSettings["MaximumUnPagedLookups"], out n) ? n : 500; }
        }
    }
}
