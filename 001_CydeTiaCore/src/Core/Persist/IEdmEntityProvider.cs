using System.Web.OData;
using System.Web.OData.Query;
using Microsoft.OData.Edm.Library;

namespace ODataEntityModel
{
	internal interface IEdmEntityProvider
	{
		void GetModel(EdmModel model, EdmEntityContainer entityContainer);
		void Get(EdmEntityTypeReference p, EdmEntityObjectCollection collection, ODataQueryOptions qo);
		void Get(string p, EdmEntityObject edmEntityObject);
		object GetProperty(string p, EdmEntityObject edmEntityObject);
	}
}
