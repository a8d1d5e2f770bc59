/*
 * Pairs an HQL where fragment with the values bound to it by position.
 */
namespace CydeTia.OData
{
    public class WhereClause
    {
        public string Clause { get; set; }
        public object[] PositionalParameters { get; set; }
    }
}
