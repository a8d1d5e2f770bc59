/*
 * Declares a contract for building an OData EDM model and supplying entity data; the void members
 * fill objects passed in by the caller.
 */
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.OData.Edm;

namespace ODataEntityModel
{
	internal interface IEdmEntityProvider
	{
		void GetModel(EdmModel model, EdmEntityContainer entityContainer);
		void Get(EdmEntityTypeReference p, EdmEntityObjectCollection collection, ODataQueryOptions qo);
		void Get(string p, EdmEntityObject edmEntityObject);
		/// <summary>
		/// The only member that returns its result instead of filling an argument.
		/// </summary>
		object GetProperty(string p, EdmEntityObject edmEntityObject);
	}
}
