/*
 * Declares the ZipArchive class in CydeTia.Services, which has no members.
 */
using System.Web;
using CydeTia.Configs;
using System.Web.Http;
using System.Web.Configuration;

namespace CydeTia.Services


    {
        class ZipArchive
        {
        }
    }
