/*
 * Turns an OData $orderby option into an HQL ORDER BY fragment with a leading space, ready to
 * append after a where clause.
 */
using System.Text;
using Microsoft.OData;
using Microsoft.OData.UriParser;
using Microsoft.OData.Edm;
using Microsoft.AspNet.OData.Query;

namespace CydeTia.OData
{
    public class NHibernateOrderByBinder
    {
        public static string BindOrderByQueryOption(OrderByQueryOption orderByQuery)
        {
            var orderByClause = new StringBuilder();

            // A null option gives an empty string, so the query gets no ordering.
            if (orderByQuery != null)
            {
                orderByClause.Append(" ORDER BY ");

                foreach (var item in orderByQuery.OrderByNodes)
                {
                    var node = item as OrderByPropertyNode;
                    if (node != null)
                    {
                        var propertyName = node.Property.Name;

                        orderByClause.Append(propertyName);
                        // Each item gets its direction and a trailing comma; e.g. Name desc, Id
                        // builds " ORDER BY Name DESC,Id ASC," before the last comma is removed.
                        orderByClause.Append(node.Direction == OrderByDirection.Ascending ? " ASC" : " DESC");
                        orderByClause.Append(',');
                    }
                    else
                    {
                        // Any other node kind stops binding with an ODataException.
                        throw new ODataException("Do not support non-property order by node.");
                    }
                }
            }

            if (orderByClause.Length > 0 && orderByClause[orderByClause.Length - 1] == ',')
            {
                orderByClause.Remove(orderByClause.Length - 1, 1);
            }

            return orderByClause.ToString();
        }



    }
}
