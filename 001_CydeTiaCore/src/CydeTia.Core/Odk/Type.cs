using CydeTia.Core.Odk.Extensions;

namespace CydeTia.Core.Odk
{
    /// <summary>
    /// Maps database column types to ODK types.
    /// </summary>
    public class Type
    {
        /// <summary>
        /// The TypeString value.
        /// </summary>
        public string TypeString = OdkConstants.OdkString;

        /// <summary>
        /// The TypeInt value.
        /// </summary>
        public string TypeInt = OdkConstants.OdkInt;

        /// <summary>
        /// The TypeBoolean value.
        /// </summary>
        public string TypeBoolean = OdkConstants.OdkBoolean;

        /// <summary>
        /// The TypeDecimal value.
        /// </summary>
        public string TypeDecimal = OdkConstants.OdkDecimal;

        /// <summary>
        /// The TypeDate value.
        /// </summary>
        public string TypeDate = OdkConstants.OdkDate;

        /// <summary>
        /// The TypeTime value.
        /// </summary>
        public string TypeTime = OdkConstants.OdkTime;

        /// <summary>
        /// The TypeDateTime value.
        /// </summary>
        public string TypeDateTime = OdkConstants.OdkDateTime;

        /// <summary>
        /// The TypeGeopoint value.
        /// </summary>
        public string TypeGeopoint = OdkConstants.OdkGeopoint;

        /// <summary>
        /// The TypeGeotrace value.
        /// </summary>
        public string TypeGeotrace = OdkConstants.OdkGeotrace;

        /// <summary>
        /// The TypeGeoshape value.
        /// </summary>
        public string TypeGeoshape = OdkConstants.OdkGeoshape;

        /// <summary>
        /// The TypeBinary value.
        /// </summary>
        public string TypeBinary = OdkConstants.OdkBinary;

        /// <summary>
        /// The TypeBarcode value.
        /// </summary>
        public string TypeBarcode = OdkConstants.OdkBarcode;

        /// <summary>
        /// The TypeIntent value.
        /// </summary>
        public string TypeIntent = OdkConstants.OdkIntent;

        /// <summary>
        /// Maps a database column type name to an ODK type. Matching is exact and case-sensitive.
        /// An unlisted name or null falls to the default branch. The result comes from this
        /// instance's public fields, so changing a field changes what is returned. Case labels must
        /// be compile-time constants, and two constants with the same value will not compile, so
        /// each type name can appear only once.
        /// </summary>
        public string ConvertToOdkType(string dataType)
        {
            switch (dataType)
            {
                case OdkConstants.StringType:
                case OdkConstants.StringType2:
                case OdkConstants.StringType3:
                case OdkConstants.CharType:
                case OdkConstants.CharType2:
                // JSON columns are treated as plain text.
                case OdkConstants.JsonType:
                    return TypeString;

                case OdkConstants.BooleanType:
                case OdkConstants.BooleanType2:
                    return TypeBoolean;
                case OdkConstants.DateTimeType:
                    return TypeDateTime;

                case OdkConstants.DateType2:
                case OdkConstants.DateType:
                    return TypeDate;
                case OdkConstants.MoneyType:
                case OdkConstants.MoneyType2:
                case OdkConstants.SmallMoneyType:
                case OdkConstants.DoubleType:
                case OdkConstants.DoubleType2:
                case OdkConstants.DoubleType3:
                case OdkConstants.DoublePercType:
                    return TypeDecimal;
                case OdkConstants.SmallIntType:
                case OdkConstants.BigIntType:
                case OdkConstants.BigIntType2:
                case OdkConstants.IntType:
                case OdkConstants.IntType2:
                case OdkConstants.IntType3:
                case OdkConstants.IntType4:
                case OdkConstants.IntType5:
                    return TypeInt;

                // Blob and byte columns both map to binary.
                case OdkConstants.BlobType:
                case OdkConstants.ByteType:
                    return TypeBinary;
                // The geo suffixes are not in order: GeoType is a point, GeoType3 a trace, and
                // GeoType2 and GeoType4 are shapes.
                case OdkConstants.GeoType:
                    return TypeGeopoint;
                case OdkConstants.GeoType2:
                case OdkConstants.GeoType4:
                    return TypeGeoshape;
                case OdkConstants.GeoType3:
                    return TypeGeotrace;
                // Unknown column types become string questions instead of failing.
                default:
                    return TypeString;
            }
        }
    }
}
