/*
 * Walks the parsed $filter tree recursively and emits HQL text for each node. Constant values are
 * collected in a list in the order their ? markers are written, and that order must match the
 * positional parameters of the query. A null constant is written inline as null, and equality or
 * inequality against null becomes is null or is not null. Any node kind, operator or function
 * outside the handled set throws ODataException, so an unsupported filter fails the request
 * instead of being dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNet.OData.Query;
using Microsoft.OData;
using Microsoft.OData.UriParser;

namespace CydeTia.OData
{
    // Turns an OData $filter into the where clause of an HQL query on a layer's entity (ODataQueryOptionExtensions.ApplyTo):
    // " WHERE " + condition over the entity's property names, constants as positional parameters (?).
    public static class NHibernateFilterBinder
    {
        public static WhereClause BindFilterQueryOption(FilterQueryOption filterQuery)
        {
            var parameters = new List<object>();
            string clause = "";
            // With no $filter the clause stays empty and no parameters are collected, so the
            // caller can append the clause unconditionally.
            if (filterQuery != null)
                clause = " WHERE " + Bind(filterQuery.FilterClause.Expression, parameters);
            return new WhereClause { Clause = clause, PositionalParameters = parameters.ToArray() };
        }

        /// <summary>
        /// Left-to-right recursion fixes the parameter order. For example, Price gt 5 and Name eq
        /// 'x' gives ((Price &gt; ?) and (Name = ?)) with the parameters [5, 'x'].
        /// </summary>
        private static string Bind(QueryNode node, List<object> parameters)
        {
            switch (node)
            {
                case ConvertNode convert:
                    // Type conversions are dropped, and the raw property or constant is compared
                    // as it is.
                    return Bind(convert.Source, parameters);
                case SingleValuePropertyAccessNode property:
                    // Written as the bare property name, with no alias prefix.
                    return property.Property.Name;
                case ConstantNode constant:
                    if (constant.Value == null)
                        return "null";
                    // An Edm Date is converted to DateTime, so the query receives a standard CLR
                    // date value.
                    parameters.Add(constant.Value is Microsoft.OData.Edm.Date date ? (object)(DateTime)date : constant.Value);
                    return "?";
                case UnaryOperatorNode unary:
                    // Any unary operator other than not is written as negation.
                    return (unary.OperatorKind == UnaryOperatorKind.Not ? "not (" : "-(") + Bind(unary.Operand, parameters) + ")";
                case BinaryOperatorNode binary:
                    return BindBinary(binary, parameters);
                case SingleValueFunctionCallNode function:
                    return BindFunction(function, parameters);
                default:
                    throw new ODataException("The $filter node " + node.Kind + " is not supported.");
            }
        }

        private static string BindBinary(BinaryOperatorNode binary, List<object> parameters)
        {
            bool leftNull = IsNull(binary.Left), rightNull = IsNull(binary.Right);
            // A comparison with null is never true in SQL, so Name eq null must become Name is
            // null. The null side adds no parameter.
            if ((leftNull || rightNull) && (binary.OperatorKind == BinaryOperatorKind.Equal || binary.OperatorKind == BinaryOperatorKind.NotEqual))
            {
                string operand = Bind(leftNull ? binary.Right : binary.Left, parameters);
                return "(" + operand + (binary.OperatorKind == BinaryOperatorKind.Equal ? " is null)" : " is not null)");
            }
            string left = Bind(binary.Left, parameters);
            string right = Bind(binary.Right, parameters);
            // Every binary expression is wrapped in parentheses, so the nesting of the OData tree
            // holds whatever precedence HQL applies.
            return "(" + left + " " + Operator(binary.OperatorKind) + " " + right + ")";
        }

        private static string Operator(BinaryOperatorKind kind)
        {
            switch (kind)
            {
                case BinaryOperatorKind.Or: return "or";
                case BinaryOperatorKind.And: return "and";
                case BinaryOperatorKind.Equal: return "=";
                case BinaryOperatorKind.NotEqual: return "<>";
                case BinaryOperatorKind.GreaterThan: return ">";
                case BinaryOperatorKind.GreaterThanOrEqual: return ">=";
                case BinaryOperatorKind.LessThan: return "<";
                case BinaryOperatorKind.LessThanOrEqual: return "<=";
                case BinaryOperatorKind.Add: return "+";
                case BinaryOperatorKind.Subtract: return "-";
                case BinaryOperatorKind.Multiply: return "*";
                case BinaryOperatorKind.Divide: return "/";
                case BinaryOperatorKind.Modulo: return "%";
                default: throw new ODataException("The $filter operator " + kind + " is not supported.");
            }
        }

        private static string BindFunction(SingleValueFunctionCallNode function, List<object> parameters)
        {
            // All arguments are bound before the function name is checked, so an unsupported
            // function throws only after its constants are already in the list. The exception ends
            // binding anyway.
            string[] arguments = function.Parameters.Select(p => Bind(p, parameters)).ToArray();
            switch (function.Name.ToLowerInvariant())
            {
                // contains(Name,'ab') becomes (Name like concat('%', ?, '%')) with 'ab' as the
                // parameter.
                case "contains": return "(" + arguments[0] + " like concat('%', " + arguments[1] + ", '%'))";
                case "startswith": return "(" + arguments[0] + " like concat(" + arguments[1] + ", '%'))";
                case "endswith": return "(" + arguments[0] + " like concat('%', " + arguments[1] + "))";
                case "tolower": return "lower(" + arguments[0] + ")";
                case "toupper": return "upper(" + arguments[0] + ")";
                case "trim": return "trim(" + arguments[0] + ")";
                case "length": return "length(" + arguments[0] + ")";
                case "concat": return "concat(" + string.Join(", ", arguments) + ")";
                // OData indexof is zero-based and returns -1 when not found, while locate is
                // one-based and returns 0. Subtracting 1 maps both cases: 'b' in 'abc' gives
                // locate 2, so the result is 1.
                case "indexof": return "(locate(" + arguments[1] + ", " + arguments[0] + ") - 1)";
                case "substring":
                    // The OData substring start is zero-based and the HQL start one-based, hence
                    // the + 1. substring(Name, 2) becomes substring(Name, ? + 1) with 2, which
                    // starts at the third character.
                    return arguments.Length == 2
                        ? "substring(" + arguments[0] + ", " + arguments[1] + " + 1)"
                        : "substring(" + arguments[0] + ", " + arguments[1] + " + 1, " + arguments[2] + ")";
                case "year": return "year(" + arguments[0] + ")";
                case "month": return "month(" + arguments[0] + ")";
                case "day": return "day(" + arguments[0] + ")";
                case "hour": return "hour(" + arguments[0] + ")";
                case "minute": return "minute(" + arguments[0] + ")";
                case "second": return "second(" + arguments[0] + ")";
                case "round": return "round(" + arguments[0] + ")";
                case "floor": return "floor(" + arguments[0] + ")";
                case "ceiling": return "ceiling(" + arguments[0] + ")";
                default: throw new ODataException(string.Format(CultureInfo.InvariantCulture, "The $filter function {0} is not supported.", function.Name));
            }
        }

        private static bool IsNull(SingleValueNode node)
        {
            // Unwraps conversions, because the parser can wrap a null literal in a ConvertNode to
            // match the type of the other operand.
            while (node is ConvertNode convert)
                node = convert.Source;
            return node is ConstantNode constant && constant.Value == null;
        }
    }
}
