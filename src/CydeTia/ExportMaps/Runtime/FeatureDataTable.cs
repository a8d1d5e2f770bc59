/*
 * FeatureDataTable adds two object-typed columns and makes NewRow build FeatureRow objects. A
 * caller takes a row from NewFeatureDataRow, fills it with SetGeometry and SetRenderValue, and
 * then calls AddRow. Readers take rows by index with GetRow and read them with GetGeometry and
 * GetSymbolKey. On both sides null maps to DBNull.Value and back.
 */
using System;
using System.Data;

namespace CydeTia.ExportMaps.Runtime
{
    // The features a map layer draws: a typed DataTable of rows holding a geometry (NetTopologySuite, 102100) and
    // the value of the layer's render field, which picks the row's symbol.
    [Serializable]
    public class FeatureDataTable : DataTable
    {
        public const string GeometryColumnName = "Geometry";
        public const string RenderValueColumnName = "RenderValue";

        public FeatureDataTable()
        {
            TableName = "FeatureDataTable";
            InitColumns();
        }

        // A table read back from a serialized FeatureDataSet.
        public FeatureDataTable(DataTable table)
        {
            TableName = table.TableName;
            // CaseSensitive, Locale and Namespace are copied only where the source differs from
            // its DataSet. table.DataSet must not be null, or these reads throw.
            if (table.CaseSensitive != table.DataSet.CaseSensitive)
                CaseSensitive = table.CaseSensitive;
            if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                Locale = table.Locale;
            if (table.Namespace != table.DataSet.Namespace)
                Namespace = table.Namespace;
            Prefix = table.Prefix;
            MinimumCapacity = table.MinimumCapacity;
            InitColumns();
        }

        /// <summary>
        /// The base class restores the columns and rows, so InitColumns is not called here.
        /// </summary>
        protected FeatureDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        internal DataColumn GeometryColumn => Columns[GeometryColumnName];

        internal DataColumn RenderValueColumn => Columns[RenderValueColumnName];

        public int RowCount => Rows.Count;

        public FeatureRow GetRow(int index)
        {
            return (FeatureRow)Rows[index];
        }

        public FeatureRow NewFeatureDataRow()
        {
            return (FeatureRow)NewRow();
        }

        public void AddRow(FeatureRow row)
        {
            Rows.Add(row);
        }

        /// <summary>
        /// This makes NewRow create FeatureRow objects, so the casts in GetRow and
        /// NewFeatureDataRow hold. GetRowType reports the same type.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new FeatureRow(builder);
        }

        protected override Type GetRowType()
        {
            return typeof(FeatureRow);
        }

        /// <summary>
        /// DataTable's Clone and Copy call this, so copies stay FeatureDataTable.
        /// </summary>
        protected override DataTable CreateInstance()
        {
            return new FeatureDataTable();
        }

        private void InitColumns()
        {
            // This guard stops a second call from adding the columns twice, which the column
            // collection would reject as duplicate names.
            if (Columns.Contains(GeometryColumnName))
                return;
            Columns.Add(new DataColumn(GeometryColumnName, typeof(object)));
            Columns.Add(new DataColumn(RenderValueColumnName, typeof(object)));
        }
    }

    // A row of a FeatureDataTable.
    public class FeatureRow : DataRow
    {
        private readonly FeatureDataTable featureTable;

        internal FeatureRow(DataRowBuilder builder) : base(builder)
        {
            // Table is the FeatureDataTable whose NewRowFromBuilder made this row, so the cast
            // holds. The accessors use it for the column lookups.
            featureTable = (FeatureDataTable)Table;
        }

        public NetTopologySuite.Geometries.Geometry GetGeometry()
        {
            var value = this[featureTable.GeometryColumn];
            return value == DBNull.Value ? null : (NetTopologySuite.Geometries.Geometry)value;
        }

        public void SetGeometry(NetTopologySuite.Geometries.Geometry geometry)
        {
            this[featureTable.GeometryColumn] = (object)geometry ?? DBNull.Value;
        }

        // The value of the render field (null when the layer has none): the key of the row's symbol.
        public object GetSymbolKey()
        {
            var value = this[featureTable.RenderValueColumn];
            return value == DBNull.Value ? null : value;
        }

        public void SetRenderValue(object value)
        {
            this[featureTable.RenderValueColumn] = value ?? DBNull.Value;
        }
    }
}
