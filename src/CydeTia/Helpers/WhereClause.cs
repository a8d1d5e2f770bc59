/*
 * Scans the where text one token at a time with a single anchored pattern and builds an SQL
 * fragment for Expression.Sql. Every literal becomes a "?" mark, and its value and NHibernate type
 * are added to two parallel lists in the same order. A DATE or TIMESTAMP word only sets a flag, so
 * the next token must be a text literal and is bound as a DateTime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using App.Errors;
using CydeTia.Configs;
using CydeTia.Core;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Type;

namespace CydeTia.Helpers
{
    // The where parameter of a layer query as an SQL restriction: its literals go to the database as parameters
    // (DATE/TIMESTAMP 'text' as a date), the layer's fields and the words below stand as written, any other name is a
    // quoted column of the layer's table; other characters are refused.
    public static class WhereClause
    {
        /// <summary>
        /// \G pins each match to the offset handed to Match, so a character that fits no
        /// alternative stops the scan instead of being skipped; the number branch takes forms such
        /// as 12, 3., .5 and 1e6, and a quoted name may not hold quotes, backticks or brackets.
        /// </summary>
        private static readonly Regex Token = new Regex(
            @"\G\s*(?:'(?<text>(?:[^']|'')*)'|(?<number>(?:\d+(?:\.\d*)?|\.\d+)(?:[eE][-+]?\d+)?)|(?<name>[A-Za-z_][A-Za-z0-9_]*)|""(?<quoted>[^""`\[\]]+)""|(?<symbol><>|!=|<=|>=|[=<>(),+\-*/%]))");

        private static readonly HashSet<string> Words = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN", "ESCAPE", "TRUE", "FALSE", "UPPER", "LOWER"
        };

        public static ICriterion ToCriterion(string where, LayerConfig layer)
        {
            // Layer fields, the id field and the geometry field are matched without regard to
            // case, so NAME and name both pass through as written.
            var fields = new HashSet<string>(layer.Fields.Select(f => f.Name).Concat(new[] { layer.IdField, layer.GeoField }), StringComparer.OrdinalIgnoreCase);
            var sql = new StringBuilder();
            var values = new List<object>();
            var types = new List<IType>();
            bool date = false;
            // The pattern eats leading whitespace but then demands a token, so trailing spaces
            // would fail the match; trimming them first avoids that.
            string text = where.TrimEnd();
            for (int at = 0; at < text.Length;)
            {
                Match token = Token.Match(text, at);
                if (!token.Success || (date && !token.Groups["text"].Success))
                {
                    throw new UnsupportedServerException("Invalid where clause: " + where);
                }
                at += token.Length;
                // Holds the bare or the quoted name, and is empty for text, number and symbol
                // tokens, which never reach the name checks below.
                string name = token.Groups["name"].Success ? token.Groups["name"].Value : token.Groups["quoted"].Value;
                if (token.Groups["text"].Success)
                {
                    // A doubled quote is the escape inside a literal: 'O''Brien' binds O'Brien.
                    string value = token.Groups["text"].Value.Replace("''", "'");
                    values.Add(date ? (object)DateTime.Parse(value, CultureInfo.InvariantCulture) : value);
                    types.Add(date ? NHibernateUtil.DateTime : (IType)NHibernateUtil.String);
                    sql.Append(" ?");
                    date = false;
                }
                else if (token.Groups["number"].Success)
                {
                    // NumberStyles.Float accepts the exponent the pattern allows, so 1e3 binds the
                    // decimal 1000.
                    values.Add(decimal.Parse(token.Groups["number"].Value, NumberStyles.Float, CultureInfo.InvariantCulture));
                    types.Add(NHibernateUtil.Decimal);
                    sql.Append(" ?");
                }
                else if (token.Groups["name"].Success && (name.Equals("DATE", StringComparison.OrdinalIgnoreCase) || name.Equals("TIMESTAMP", StringComparison.OrdinalIgnoreCase)))
                {
                    date = true;
                }
                else if (token.Groups["symbol"].Success || fields.Contains(name) || (token.Groups["name"].Success && Words.Contains(name)))
                {
                    sql.Append(' ').Append(token.Value.Trim());
                }
                else
                {
                    // NHibernate replaces {alias} with the query's root alias, and the name is
                    // wrapped in the two delimiter characters; for example nosuchcolumn becomes a
                    // delimited column of the layer's table.
                    sql.Append(" {alias}.").Append(ServerHelper.Sql_Delimiter[0]).Append(name).Append(ServerHelper.Sql_Delimiter[1]);
                }
            }
            // A DATE or TIMESTAMP at the very end never got its literal.
            if (date)
            {
                throw new UnsupportedServerException("Invalid where clause: " + where);
            }
            return Expression.Sql(sql.ToString(), values.ToArray(), types.ToArray());
        }
    }
}
