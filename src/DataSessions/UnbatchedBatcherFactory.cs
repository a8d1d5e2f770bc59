using NHibernate;
using NHibernate.AdoNet;
using NHibernate.Engine;

namespace DataSessions
{
    // The batcher of the layer data sessions: statements go one by one (NHibernate's batcher would rebuild the parameters
    // from their SQL types and drop the Geometry NpgsqlDbType that PostGisGeometryType sets), and a batch size the code asks
    // for (FeatureLayerEditor's SetBatchSize(1000)) is taken as a hint instead of refused as NonBatchingBatcher does.
    internal class UnbatchedBatcherFactory : IBatcherFactory
    {
        public IBatcher CreateBatcher(ConnectionManager connectionManager, IInterceptor interceptor)
        {
            return new UnbatchedBatcher(connectionManager, interceptor);
        }

        /// <summary>
        /// Only BatchSize is replaced; statements still run through NonBatchingBatcher.
        /// </summary>
        private sealed class UnbatchedBatcher : NonBatchingBatcher
        {
            public UnbatchedBatcher(ConnectionManager connectionManager, IInterceptor interceptor) : base(connectionManager, interceptor)
            {
            }

            /// <summary>
            /// The getter always reports 1 and the setter drops the value, so a requested size
            /// never turns batching on.
            /// </summary>
            public override int BatchSize
            {
                get { return 1; }
                set { }
            }
        }
    }
}
