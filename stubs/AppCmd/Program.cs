// A plain stand-in for IIS's AppCmd.exe, which these machines lack: it reads config/applicationHost.config
// beside it on every call and answers only the commands that CommonUtilities.AppCmdCaller sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace AppCmd
{
    /// <summary>
    /// The stand-in's command line
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// IIS's values for the pool attributes that a pool leaves out
        /// </summary>
        private static readonly Dictionary<string, string> PoolDefaults = new Dictionary<string, string>
        {
            { "managedRuntimeVersion", "v4.0" },
            { "managedPipelineMode", "Integrated" }
        };

        /// <summary>
        /// What the pool commands print after the pool's name
        /// </summary>
        private static readonly Dictionary<string, string> PoolCommandsDone = new Dictionary<string, string>
        {
            { "recycle apppool", "successfully recycled" },
            { "stop apppool", "successfully stopped" },
            { "start apppool", "successfully started" }
        };

        /// <summary>
        /// Prints the answer to the command in args; 1 for a pool or a command it doesn't know
        /// </summary>
        public static int Main(string[] args)
        {
            // Started by a Windows path, the stand-in's own location has backslashes too.
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));
            string configPath = Path.Combine(folder, "config", "applicationHost.config");
            XElement host = XDocument.Load(configPath).Root.Element("system.applicationHost");
            string line = string.Join(" ", args);
            if (line == "list site /xml")
            {
                var sites = host.Element("sites").Elements("site").Select(site => new XElement(
                    "SITE",
                    new XAttribute("SITE.NAME", (string)site.Attribute("name")),
                    new XAttribute("SITE.ID", (string)site.Attribute("id")),
                    new XAttribute("bindings", string.Join(",", site.Descendants("binding").Select(binding => binding.Attribute("protocol").Value + "/" + binding.Attribute("bindingInformation").Value)))));
                Console.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                Console.WriteLine(new XElement("appcmd", sites));
                return 0;
            }

            if (line == "list config /xml")
            {
                Console.Write(File.ReadAllText(configPath));
                return 0;
            }

            string command = string.Join(" ", args.Take(2));
            string poolName = args.Length > 2 ? args[2].Replace("/apppool.name:", "") : "";
            XElement pool = host.Element("applicationPools").Elements("add").FirstOrDefault(add => (string)add.Attribute("name") == poolName);
            if (pool == null)
            {
                Console.WriteLine("ERROR ( message:Cannot find APPPOOL object with identifier \"" + poolName + "\". )");
                return 1;
            }

            if (command == "list apppool" && args.Length == 4 && args[3].StartsWith("/text:"))
            {
                string attribute = args[3].Substring("/text:".Length);
                string value;
                PoolDefaults.TryGetValue(attribute, out value);
                Console.WriteLine((string)pool.Attribute(attribute) ?? value);
                return 0;
            }

            if (PoolCommandsDone.ContainsKey(command))
            {
                Console.WriteLine("\"" + poolName + "\" " + PoolCommandsDone[command]);
                return 0;
            }

            Console.WriteLine("ERROR ( message:This stand-in does not answer \"" + line + "\". )");
            return 1;
        }
    }
}
