/*
 * Converts OData query options into a paged NHibernate HQL query over one layer. ApplyTo builds
 * the text from the layer name, the bound filter, the configured filter expression and the
 * ordering. It then binds the filter's values by position and applies $skip and $top.
 */
using System;
using System.ComponentModel;
using Microsoft.AspNet.OData.Query;
using NHibernate;

namespace CydeTia.OData
{

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class ODataQueryOptionExtensions
    {
        public static IQuery ApplyTo(this ODataQueryOptions query, ISession session, string layerName, string filterExpression)
        {
            string selectTemplate = "from " + layerName + Environment.NewLine;

            var where = query.Filter.BindFilterQueryOption();
            var orderby = query.OrderBy.BindOrderByQueryOption();

            var whereclause = where.Clause;

            // The configured expression always applies; e.g. layer Roads with expression Type = 1
            // and no $filter gives "from Roads", a newline and " WHERE Type = 1".
            if (!String.IsNullOrEmpty(filterExpression))
            {
                if (!String.IsNullOrEmpty(whereclause))
                {
                    whereclause = whereclause + " AND " + filterExpression;
                }
                else
                {
                    whereclause = " WHERE " + filterExpression;
                }
            }

            var sql = selectTemplate + whereclause + orderby;

            IQuery ret = session.CreateQuery(sql);

            // Values are bound by index in the order the filter binder produced them; a value that
            // fails to bind is ignored and the rest are still set.
            for (int i = 0; i < where.PositionalParameters.Length; i++)
            {
                try
                {
                    ret.SetParameter(i, where.PositionalParameters[i]);
                }
                catch { }
            }

            // Skip and top map to SetFirstResult and SetMaxResults; a missing option leaves the
            // query unchanged.
            ret = ret.ApplySkip(query.Skip);
            ret = ret.ApplyTop(query.Top);

            return ret;
        }

        private static IQuery ApplyTop(this IQuery query, TopQueryOption option)
        {
            if (null != option)
            {
                query = query.SetMaxResults(option.Value);
            }

            return query;
        }

        private static IQuery ApplySkip(this IQuery query, SkipQueryOption option)
        {
            if (null != option)
            {
                query = query.SetFirstResult(option.Value);
            }

            return query;
        }

        private static string BindOrderByQueryOption(this OrderByQueryOption orderByQuery)
        {
            return NHibernateOrderByBinder.BindOrderByQueryOption(orderByQuery);
        }

        private static WhereClause BindFilterQueryOption(this FilterQueryOption query)
        {
            return NHibernateFilterBinder.BindFilterQueryOption(query);
        }
    }
}
