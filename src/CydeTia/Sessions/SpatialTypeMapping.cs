using Npgsql;

namespace CydeTia.Sessions
{
    // NHibernate.Spatial's PostGIS type sends and reads geometries as Npgsql's NetTopologySuite types: the plugin has to be
    // on Npgsql's global type mapper before the first connection opens (catalog session factory and layer data sessions).
    internal static class SpatialTypeMapping
    {
        private static readonly object registered = Register();

        internal static void EnsureRegistered()
        {
            if (registered == null)
                Register();
        }

        private static object Register()
        {
#pragma warning disable 618 // the global type mapper is Npgsql 7's way for connections that NHibernate opens itself.
            NpgsqlConnection.GlobalTypeMapper.UseNetTopologySuite();
#pragma warning restore 618
            return new object();
        }
    }
}
