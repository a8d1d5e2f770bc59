using Hashtable = System.Collections.Hashtable;
using CydeTia.Models.AdminViewModels;
using CydeTia.Configs;
using CydeTia.Helpers;
using NetTopologySuite.Geometries;
using System.Security.Cryptography;
using CydeTia.Models.RequestModel;
using Npgsql;
using CydeTia.Models;
using NetTopologySuite.Features;
using System.Web;
using Newtonsoft.Json;
using CydeTia.Models.Manager;
using CydeTia.Models.ConfigModels;

namespace CydeTia.Services
{
    public partial class AdminService
    {
    }
}
