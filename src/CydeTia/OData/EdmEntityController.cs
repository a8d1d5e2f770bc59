using System.Web.Http;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Query;
using Microsoft.OData.Edm;
using ODataPath = Microsoft.AspNet.OData.Routing.ODataPath;

namespace CydeTia.OData
{
    // The reads of the OData feed (DataSourceRoutingConvention): an entity set with the query options, one entity by key,
    // one property of an entity, from the data source of the request (DynamicModelHelper).
    public class EdmEntityController : ODataController
    {
        public IHttpActionResult Get()
        {
            ODataPath path = Request.ODataProperties().Path;
            var collectionType = (IEdmCollectionType)path.EdmType;
            var entityType = (EdmEntityTypeReference)collectionType.ElementType;
            var collection = new EdmEntityObjectCollection(new EdmCollectionTypeReference(collectionType));
            var queryOptions = new ODataQueryOptions(new ODataQueryContext(Request.GetModel(), entityType.Definition, path), Request);
            DynamicModelHelper.GetDataSource(Request).Get(entityType, collection, queryOptions);
            return Ok(collection);
        }

        public IHttpActionResult Get(string key)
        {
            var entity = new EdmEntityObject((IEdmEntityType)Request.ODataProperties().Path.Segments[0].EdmType.AsElementType());
            DynamicModelHelper.GetDataSource(Request).Get(key, entity);
            return Ok(entity);
        }

        public IHttpActionResult GetProperty(string key, string property)
        {
            var entity = new EdmEntityObject((IEdmEntityType)Request.ODataProperties().Path.Segments[0].EdmType.AsElementType());
            DynamicModelHelper.GetDataSource(Request).Get(key, entity);
            object value = DynamicModelHelper.GetDataSource(Request).GetProperty(property, entity);
            if (value == null)
                return StatusCode(System.Net.HttpStatusCode.NoContent);
            return Ok((dynamic)value); // written as its own (primitive) type, not as object
        }
    }
}
