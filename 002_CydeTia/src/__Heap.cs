/*
 * Translates field types between four vocabularies: SQL Server type names (read through
 * SqlDbType), .NET short type names from Type.Name, GDAL/OGR field types, and the model's own
 * FieldType enum. Every method is static and keeps no state. String inputs go through a
 * case-insensitive Enum.Parse or an exact comparison with Type.Name, and outputs are SqlDbType or
 * Type names as strings. A static constructor runs a license check before the first call, so every
 * method depends on that check passing. The mappings are not symmetric, so a type converted out
 * and back can return as a different type.
 */
namespace TypeMapping
{
    using OSGeo.OGR;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Runtime.CompilerServices;

    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class FieldTypeMapper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CydeTia.Models.Field.FieldType ParseSqlFieldType(string sqlType)
        {
            // A null sqlType throws NullReferenceException here, before parsing. The resource
            // string compared here is the same one FieldTypeToSqlTypeName returns for Geometry, so
            // Geometry survives a round trip through both methods.
            if (sqlType.ToLower() == Localization.StringResources.GetString2(0x1ee4))
            {
                return CydeTia.Models.Field.FieldType.Geometry;
            }
            // This string is tested before Enum.Parse and compared exactly, without lowercasing,
            // so it is matched even if it is not a SqlDbType name.
            if (sqlType == Localization.StringResources.GetString2(0x2770))
            {
                return CydeTia.Models.Field.FieldType.String;
            }
            // Parsing ignores case, so "nvarchar" becomes NVarChar and maps to String. A name that
            // is not a member makes Enum.Parse throw ArgumentException, so such input never
            // reaches the throw at the end. A numeric string such as "8" also parses, here to Int.
            switch (((SqlDbType) Enum.Parse(typeof(SqlDbType), sqlType, true)))
            {
                case SqlDbType.BigInt:
                    return CydeTia.Models.Field.FieldType.Integer;

                case SqlDbType.Int:
                    return CydeTia.Models.Field.FieldType.Integer;

                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary:
                    return CydeTia.Models.Field.FieldType.Unknown;

                // Bit gives Unknown rather than a boolean kind, and ParseNetFieldType likewise
                // sends Boolean to Unknown.
                case SqlDbType.Bit:
                    return CydeTia.Models.Field.FieldType.Unknown;

                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                case SqlDbType.Xml:
                    return CydeTia.Models.Field.FieldType.String;

                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.Time:
                case SqlDbType.DateTime2:
                    return CydeTia.Models.Field.FieldType.Date;

                // FieldTypeToSqlTypeName writes Double back as "Decimal", which lands here, so
                // Double round-trips.
                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    return CydeTia.Models.Field.FieldType.Double;

                case SqlDbType.Float:
                    return CydeTia.Models.Field.FieldType.Double;

                case SqlDbType.Real:
                    return CydeTia.Models.Field.FieldType.Double;

                case SqlDbType.UniqueIdentifier:
                    return CydeTia.Models.Field.FieldType.GUID;

                case SqlDbType.SmallInt:
                    return CydeTia.Models.Field.FieldType.SmallInteger;

                // Here TinyInt becomes SmallInteger, but SqlTypeToNetTypeName gives "Int32", which
                // ParseNetFieldType turns into Integer.
                case SqlDbType.TinyInt:
                    return CydeTia.Models.Field.FieldType.SmallInteger;

                case SqlDbType.Variant:
                case SqlDbType.Udt:
                    return CydeTia.Models.Field.FieldType.Unknown;

                case SqlDbType.Structured:
                    return CydeTia.Models.Field.FieldType.String;

                case SqlDbType.DateTimeOffset:
                    return CydeTia.Models.Field.FieldType.Date;
            }
            // Reached only when Enum.Parse yields a value with no case above, for example the
            // numeric string "99", which is not a defined member.
            throw new ArgumentOutOfRangeException(Localization.StringResources.GetString2(0xec7c));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CydeTia.Models.Field.FieldType ParseNetFieldType(string typeName)
        {
            // Type.Name yields short names such as "Int64" and "Int32", and == compares ordinally
            // and with case. "int" or "System.Int32" therefore fall through to Unknown.
            if ((typeName == typeof(long).Name) || (typeName == typeof(int).Name))
            {
                return CydeTia.Models.Field.FieldType.Integer;
            }
            if (((typeName == typeof(byte[]).Name) || (typeName == typeof(object).Name)) || (typeName == typeof(bool).Name))
            {
                return CydeTia.Models.Field.FieldType.Unknown;
            }
            if (typeName == typeof(string).Name)
            {
                return CydeTia.Models.Field.FieldType.String;
            }
            if ((typeName == typeof(DateTime).Name) || (typeName == typeof(DateTimeOffset).Name))
            {
                return CydeTia.Models.Field.FieldType.Date;
            }
            if (((typeName == typeof(decimal).Name) || (typeName == typeof(double).Name)) || (typeName == typeof(float).Name))
            {
                return CydeTia.Models.Field.FieldType.Double;
            }
            if ((typeName == typeof(short).Name) || (typeName == typeof(byte).Name))
            {
                return CydeTia.Models.Field.FieldType.SmallInteger;
            }
            if (typeName == typeof(Guid).Name)
            {
                return CydeTia.Models.Field.FieldType.GUID;
            }
            // Unlike the SQL parsers, unmatched input, including null, gives Unknown instead of
            // throwing.
            return CydeTia.Models.Field.FieldType.Unknown;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SqlTypeToNetTypeName(string sqlType)
        {
            // For this resource name the result is another resource string, not a Type.Name.
            if (sqlType.ToLower() == Localization.StringResources.GetString2(0x1ee4))
            {
                return Localization.StringResources.GetString2(0xec8e);
            }
            // The parsing rules are the same as in ParseSqlFieldType: case is ignored, unknown
            // names throw ArgumentException, and numeric strings are accepted.
            switch (((SqlDbType) Enum.Parse(typeof(SqlDbType), sqlType, true)))
            {
                case SqlDbType.BigInt:
                    return typeof(long).Name;

                case SqlDbType.Binary:
                case SqlDbType.Image:
                case SqlDbType.Timestamp:
                case SqlDbType.VarBinary:
                    return typeof(byte[]).Name;

                case SqlDbType.Bit:
                    return typeof(bool).Name;

                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                case SqlDbType.Xml:
                    return typeof(string).Name;

                case SqlDbType.DateTime:
                case SqlDbType.SmallDateTime:
                case SqlDbType.Date:
                case SqlDbType.Time:
                case SqlDbType.DateTime2:
                    return typeof(DateTime).Name;

                case SqlDbType.Decimal:
                case SqlDbType.Money:
                case SqlDbType.SmallMoney:
                    return typeof(decimal).Name;

                case SqlDbType.Float:
                    return typeof(double).Name;

                case SqlDbType.Int:
                    return typeof(int).Name;

                case SqlDbType.Real:
                    return typeof(float).Name;

                case SqlDbType.UniqueIdentifier:
                    return typeof(Guid).Name;

                case SqlDbType.SmallInt:
                    return typeof(short).Name;

                // TinyInt goes to Int32, not Byte, which makes ParseNetFieldType read it back as
                // Integer.
                case SqlDbType.TinyInt:
                    return typeof(int).Name;

                case SqlDbType.Variant:
                case SqlDbType.Udt:
                    return typeof(object).Name;

                case SqlDbType.Structured:
                    return typeof(string).Name;

                case SqlDbType.DateTimeOffset:
                    return typeof(DateTimeOffset).Name;
            }
            throw new ArgumentOutOfRangeException(Localization.StringResources.GetString2(0xec7c));
        }

        /// <summary>
        /// FieldType here is OSGeo.OGR.FieldType from the using directive, so the model enum has to
        /// be written out in full elsewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string OgrTypeToSqlTypeName(FieldType fieldType)
        {
            switch (fieldType)
            {
                case FieldType.OFTReal:
                    return SqlDbType.Float.ToString();

                case FieldType.OFTInteger:
                    return SqlDbType.Int.ToString();

                case FieldType.OFTString:
                case FieldType.OFTStringList:
                case FieldType.OFTWideString:
                case FieldType.OFTWideStringList:
                    return SqlDbType.NVarChar.ToString();

                // Date, time and date-time all become DateTime, so the three cannot be told apart
                // afterwards.
                case FieldType.OFTDate:
                case FieldType.OFTTime:
                case FieldType.OFTDateTime:
                    return SqlDbType.DateTime.ToString();

                case FieldType.OFTInteger64:
                    return SqlDbType.BigInt.ToString();
            }
            // Any other OGR type, such as a list or binary type, is stored as NVarChar instead of
            // being rejected.
            return SqlDbType.NVarChar.ToString();
        }

        /// <summary>
        /// Outputs are SqlDbType member names such as "NVarChar", which ParseSqlFieldType parses
        /// back case-insensitively.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string FieldTypeToSqlTypeName(CydeTia.Models.Field.FieldType fieldType)
        {
            switch (fieldType)
            {
                case CydeTia.Models.Field.FieldType.Geometry:
                    return Localization.StringResources.GetString2(0x1ee4);

                case CydeTia.Models.Field.FieldType.String:
                case CydeTia.Models.Field.FieldType.GlobalID:
                case CydeTia.Models.Field.FieldType.Raster:
                    return SqlDbType.NVarChar.ToString();

                case CydeTia.Models.Field.FieldType.Unknown:
                    return SqlDbType.Binary.ToString();

                case CydeTia.Models.Field.FieldType.Integer:
                // OID and Integer share "Int", so after parsing back OID becomes Integer. GlobalID
                // and Raster likewise come back as String.
                case CydeTia.Models.Field.FieldType.OID:
                    return SqlDbType.Int.ToString();

                case CydeTia.Models.Field.FieldType.Date:
                    return SqlDbType.DateTime.ToString();

                case CydeTia.Models.Field.FieldType.Double:
                    return SqlDbType.Decimal.ToString();

                case CydeTia.Models.Field.FieldType.GUID:
                    return SqlDbType.UniqueIdentifier.ToString();

                case CydeTia.Models.Field.FieldType.SmallInteger:
                    return SqlDbType.SmallInt.ToString();
            }
            // Any model type not listed above is rejected, and the message is a resource prefix
            // followed by the enum member's name.
            throw new App.Errors.UnsupportedServerException(Localization.StringResources.GetString2(0xed02) + fieldType.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FieldTypeMapper()
        {
            // If validation throws, the runtime wraps the failure in a
            // TypeInitializationException, and every later use of the class fails the same way.
            LicenseManager.Validate(typeof(FieldTypeMapper));
        }
    }
}
