/*
 * Holds the settings for a related-records query as mutable state on top of CommonQueryParameter.
 * Each property passes straight through to its own private field, with no validation or
 * conversion. The strings stay null and the two flags stay false until they are assigned. No
 * property depends on another, so they can be set in any order.
 */
namespace CydeTia.Models
{
    //
    // Summary:
    //     Query related parameters class
    public class QueryRelatedParameters : CommonQueryParameter
    {

        /// <summary>
        /// Kept as one string; it is not split or parsed into separate ids here.
        /// </summary>
        private string objectIdsValue;

        private string relationshipIdValue;

        private string outFieldsValue;

        private string definitionExpressionValue;

        private string gdbVersionValue;

        private bool returnZValue;

        private bool returnMValue;

        /// <summary>Parameterless constructor</summary>
        public QueryRelatedParameters()
        {
        }

        public string objectIds
        {
            set
            {
                this.objectIdsValue = value;
            }
            get
            {
                return this.objectIdsValue;
            }
        }
        /// <summary>
        /// A string, so any text is accepted, and nothing checks that it holds a number.
        /// </summary>
        public string relationshipId
        {
            set
            {
                this.relationshipIdValue = value;
            }
            get
            {
                return this.relationshipIdValue;
            }
        }
        public string outFields
        {
            set
            {
                this.outFieldsValue = value;
            }
            get
            {
                return this.outFieldsValue;
            }
        }
        public string definitionExpression
        {
            set
            {
                this.definitionExpressionValue = value;
            }
            get
            {
                return this.definitionExpressionValue;
            }
        }
        public string gdbVersion
        {
            set
            {
                this.gdbVersionValue = value;
            }
            get
            {
                return this.gdbVersionValue;
            }
        }
        /// <summary>
        /// Independent of returnM, and both start as false.
        /// </summary>
        public bool returnZ
        {
            set
            {
                this.returnZValue = value;
            }
            get
            {
                return this.returnZValue;
            }
        }
        public bool returnM
        {
            set
            {
                this.returnMValue = value;
            }
            get
            {
                return this.returnMValue;
            }
        }
    }
}
