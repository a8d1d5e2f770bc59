using System;
using System.IO;
using System.Data.SqlTypes;

using Microsoft.SqlServer.Server;

namespace SqlServerTypes
{
    using System;
    using NHibernate.Util;
    using NHibernate.SqlCommand;
    using NHibernate.SqlTypes;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using NHibernate;
    using NHibernate.Transform;

    /// <summary>
    /// Utilities for loading SQL Server native libraries 
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// SetLastError lets GetLastWin32Error report why LoadLibrary failed.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string libname);

        /// <summary>
        /// Loads the required native assemblies for the current architecture (x86 or x64)
        /// </summary>
        /// <param name="rootApplicationPath">
        /// Root path of the current application. Use Server.MapPath(".") for ASP.NET applications
        /// and AppDomain.CurrentDomain.BaseDirectory for desktop applications.
        /// </param>
        public static void LoadNativeAssemblies(string rootApplicationPath)
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. The native folder must
            // match the process bitness, or LoadLibrary fails.
            var nativeBinaryPath = IntPtr.Size > 4
                    ? Path.Combine(rootApplicationPath, Localization.StringResources.GetString2(0x1F22))
                    : Path.Combine(rootApplicationPath, Localization.StringResources.GetString2(0x1EF8));

            // These load in this order. If the first one fails, the exception means the second is
            // never attempted.
            LoadNativeAssembly(nativeBinaryPath, Localization.StringResources.GetString2(0x1F4C));
            LoadNativeAssembly(nativeBinaryPath, Localization.StringResources.GetString2(0x1F68));
        }

        private static void LoadNativeAssembly(string nativeBinaryPath, string assemblyName)
        {
            // LoadLibrary returns IntPtr.Zero on failure. The message carries the library name and
            // the Win32 error code.
            if (LoadLibrary(Path.Combine(nativeBinaryPath, assemblyName)) == IntPtr.Zero)
            {
                throw new Exception(String.Format(Localization.StringResources.GetString2(0x1F9A), assemblyName, System.Runtime.InteropServices.Marshal.GetLastWin32Error()));
            }
        }
    }
}
