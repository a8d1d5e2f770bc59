namespace CydeTia.OData
{
    // Base of the OData data sources (LayerDataSource); DynamicModelHelper finds a data source by the first segment of
    // the OData path and asks it, through ODataEntityModel.IEdmEntityProvider, for the model and the entities.
    public abstract class EntityDataSourceBase
    {
    }
}
