using CydeTia.Configs;
using NHibernate;
using QBeoVI0638iLtpeVne3;

namespace CydeTia.Helpers
{
    // LayerQueryService's name for the layer session provider: a session on the layer's data connection and the layer's
    // criteria (with its filter expression).
    internal class CriteriaFactory : SessionProvider
    {
        internal ISession GetSession(LayerConfig layerConfig)
        {
            return OpenCatalogSession(layerConfig);
        }

        internal ICriteria GetCriteria(LayerConfig layerConfig, ISession session)
        {
            return CreateLayerCriteria(layerConfig, session);
        }
    }
}
