/*
 * Static helpers for request handling: they read the current host, check a server type name
 * against GlobalConstant.SupportedServers, strip characters matching a pattern from the string
 * table, and write to the Elmah error log. CurrentHost and LogError read HttpContext.Current, so
 * they need an active request.
 */
using CydeTia.Core.resources;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace CydeTia
{
    public static class CommonFunctions
    {
        public static string CurrentHost => HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority);

        public static void ValidateSupportedServers(string serverName)
        {
            // Lowercasing the input matches the lowercased list case-insensitively, so "MapServer"
            // passes and "ImageServer" throws; a null name throws NullReferenceException here.
            serverName = serverName.ToLower();
            if (!GlobalConstant.SupportedServers.Contains(serverName))
            {
                throw new CustomException(string.Format(Messages.CommonFunctions_ValidateSupportedServers_Not_support_server___0_, serverName));
            }
        }

        public static string RemoveSpecialCharactor(this string str)
        {
            // Remove special character
            return Regex.Replace(str, Localization.StringTable.GetString(7516), "");
        }

        public static void LogError(Exception ex)
        {
            if (!(ex is CustomException))
            {
                //for not logging the customexceptions
                Elmah.ErrorLog.GetDefault(HttpContext.Current).Log(new Elmah.Error(ex));
            }
        }
    }
}
