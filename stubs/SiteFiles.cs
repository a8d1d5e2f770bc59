// Shared helper of the web stand-ins (Elmah, PubNub, Event Hub): where the site keeps its data files (App_Data) and
// appending a line to a file there, one writer at a time.
using System;
using System.IO;
using System.Text;
using System.Web;

namespace Stubs
{
    internal static class SiteFiles
    {
        private static readonly object Gate = new object();

        // <site>/App_Data; outside a web site (tests, tools) the folder of the running program.
        internal static string AppDataPath(string fileName)
        {
            string root = null;
            try { root = HttpRuntime.AppDomainAppPath; } catch (Exception) { }
            root = root ?? AppDomain.CurrentDomain.BaseDirectory;
            return Path.Combine(root, "App_Data", fileName);
        }

        internal static void Append(string fileName, string text)
        {
            var path = AppDataPath(fileName);
            lock (Gate)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, text, new UTF8Encoding(false));
            }
        }
    }
}
