/*
 * Holds the formatting and filter settings for a query as plain mutable state on top of what it
 * inherits from CommonQueryParameter. Each public property reads and writes exactly one private
 * backing field, with no validation, conversion or cross-checking between properties. Because
 * nothing is computed when a value is set, a caller can fill in only the properties it needs, in
 * any order, and readers get them back unchanged. Unset nullable numbers and strings stay null and
 * unset flags stay false, so an omitted number can be told apart from an explicit zero, but an
 * omitted flag cannot be told apart from false.
 */
namespace CydeTia.Models
{
    //
    // Summary:
    //     Query parameters class containing formatting and filter parameters
    public class QueryParameters : CommonQueryParameter
    {

        /// <summary>
        /// Nullable, so "no offset given" (null) stays distinct from an explicit offset of 0; the
        /// record count and distance fields below work the same way.
        /// </summary>
        private int? resultOffsetValue;

        private int? resultRecordCountValue;

        private string callbackValue;

        private string outStatisticsValue;

        /// <summary>
        /// An int, so only whole distances can be held here; null means none was supplied.
        /// </summary>
        private int? distanceValue;

        private string textValue;

        private string whereValue;

        private string objectIdsValue;

        private string timeValue;

        private string outFieldsValue;

        /// <summary>
        /// Plain bool rather than nullable, so it starts as false and there is no separate "not
        /// set" state; the other flag fields below behave the same.
        /// </summary>
        private bool returnIdsOnlyValue;

        private bool returnCountOnlyValue;

        private bool returnFileValue;

        private string orderByFieldsValue;

        private bool returnZValue;

        private bool returnMValue;

        private bool returnExtentOnlyValue;

        private string geometryValue;

        private string geometryTypeValue;

        /// <summary>
        /// Keeps the spatial reference exactly as the caller passed it in, as text.
        /// </summary>
        private string inSRValue;

        /// <summary>
        /// Independent of inSRValue: assigning inSR never updates this field, so it stays 0 until
        /// parsedinSR itself is assigned, and a caller that needs both values must set both.
        /// </summary>
        private int parsedinSRValue;

        private string spatialRelValue;

        private string relationParamValue;

        /// <summary>Parameterless constructor</summary>
        public QueryParameters()
        {
        }

        /// <summary>
        /// The setter stores the value as given, so a negative offset is accepted because there is
        /// no range check here.
        /// </summary>
        public int? resultOffset
        {
            set
            {
                this.resultOffsetValue = value;
            }
            get
            {
                return this.resultOffsetValue;
            }
        }
        /// <summary>
        /// No range check: 0, a negative count or null are all stored as given, and null is what
        /// readers see when no count was set.
        /// </summary>
        public int? resultRecordCount
        {
            set
            {
                this.resultRecordCountValue = value;
            }
            get
            {
                return this.resultRecordCountValue;
            }
        }
        public string callback
        {
            set
            {
                this.callbackValue = value;
            }
            get
            {
                return this.callbackValue;
            }
        }
        public string outStatistics
        {
            set
            {
                this.outStatisticsValue = value;
            }
            get
            {
                return this.outStatisticsValue;
            }
        }
        public int? distance
        {
            set
            {
                this.distanceValue = value;
            }
            get
            {
                return this.distanceValue;
            }
        }
        public string text
        {
            set
            {
                this.textValue = value;
            }
            get
            {
                return this.textValue;
            }
        }
        /// <summary>
        /// Stored verbatim, with no trimming or escaping, and an empty string is kept distinct from
        /// null.
        /// </summary>
        public string where
        {
            set
            {
                this.whereValue = value;
            }
            get
            {
                return this.whereValue;
            }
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
        public string time
        {
            set
            {
                this.timeValue = value;
            }
            get
            {
                return this.timeValue;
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
        /// <summary>
        /// The flags are independent, so returnIdsOnly and returnCountOnly can both be true at
        /// once; nothing in this class decides which one takes effect.
        /// </summary>
        public bool returnIdsOnly
        {
            set
            {
                this.returnIdsOnlyValue = value;
            }
            get
            {
                return this.returnIdsOnlyValue;
            }
        }
        public bool returnCountOnly
        {
            set
            {
                this.returnCountOnlyValue = value;
            }
            get
            {
                return this.returnCountOnlyValue;
            }
        }
        public bool returnFile
        {
            set
            {
                this.returnFileValue = value;
            }
            get
            {
                return this.returnFileValue;
            }
        }
        public string orderByFields
        {
            set
            {
                this.orderByFieldsValue = value;
            }
            get
            {
                return this.orderByFieldsValue;
            }
        }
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
        public bool returnExtentOnly
        {
            set
            {
                this.returnExtentOnlyValue = value;
            }
            get
            {
                return this.returnExtentOnlyValue;
            }
        }
        /// <summary>
        /// Stored separately from geometryType, and nothing here checks that the two agree.
        /// </summary>
        public string geometry
        {
            set
            {
                this.geometryValue = value;
            }
            get
            {
                return this.geometryValue;
            }
        }
        public string geometryType
        {
            set
            {
                this.geometryTypeValue = value;
            }
            get
            {
                return this.geometryTypeValue;
            }
        }
        public string inSR
        {
            set
            {
                this.inSRValue = value;
            }
            get
            {
                return this.inSRValue;
            }
        }
        /// <summary>
        /// Reads as 0 until assigned; for example, setting inSR to any string and then reading
        /// parsedinSR still returns 0.
        /// </summary>
        public int parsedinSR
        {
            set
            {
                this.parsedinSRValue = value;
            }
            get
            {
                return this.parsedinSRValue;
            }
        }
        public string spatialRel
        {
            set
            {
                this.spatialRelValue = value;
            }
            get
            {
                return this.spatialRelValue;
            }
        }
        /// <summary>
        /// Stored on its own, with no check against spatialRel.
        /// </summary>
        public string relationParam
        {
            set
            {
                this.relationParamValue = value;
            }
            get
            {
                return this.relationParamValue;
            }
        }
    }
}
