/*
 * Defines a DataSet subclass that sets fixed dataset defaults and rebuilds itself when
 * deserialized. The deserialization constructor reads a stored XML schema and wraps any table
 * named FeatureDataTable in the runtime FeatureDataTable type. It then copies the dataset-level
 * settings and merges the rest of the schema before loading the serialized data. The Tables
 * property hides DataSet.Tables and returns a private FeatureTableCollection, not the base tables.
 */
using CydeTia.Configs;
using System;
using System.Data;
using System.Xml;

namespace FeatureDataSets
{
    [Serializable()]
    internal class FeatureDataSet : System.Data.DataSet
    {

        private FeatureTables.FeatureTableCollection tables;

        /// <summary>
        /// Applies the fixed defaults and subscribes SchemaChanged to changes in the base Relations
        /// collection.
        /// </summary>
        internal FeatureDataSet()
        {
            this.InitClass();
            System.ComponentModel.CollectionChangeEventHandler eh = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Relations.CollectionChanged += eh;
            this.InitClass();
        }

        /// <summary>
        /// SerializationInfo.GetValue throws when the "XmlSchema" entry is absent, so the null
        /// check only covers a stored null. That case falls back to the fixed defaults.
        /// </summary>
        protected FeatureDataSet(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
                base(info, context)
        {
            string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
            if ((strSchema != null))
            {
                this.tables = new FeatureTables.FeatureTableCollection();
                System.Data.DataSet ds = new System.Data.DataSet();
                // Setting XmlResolver to null stops the schema reader from resolving external
                // references.
                ds.ReadXmlSchema(new XmlTextReader(new System.IO.StringReader(strSchema)) { XmlResolver = null });
                if ((ds.Tables["FeatureDataTable"] != null))
                {
                    // Only the table named FeatureDataTable is wrapped in the runtime type. Other
                    // tables arrive through the Merge below, which adds any missing tables and
                    // columns to this dataset.
                    base.Tables.Add(new CydeTia.ExportMaps.Runtime.FeatureDataTable(ds.Tables["FeatureDataTable"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
            }
            else
            {
                this.InitClass();
            }
            // Loads the serialized data into the schema rebuilt above, so the schema must exist
            // before this call.
            this.GetSerializationData(info, context);
            System.ComponentModel.CollectionChangeEventHandler eh = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Relations.CollectionChanged += eh;
        }

        /// <summary>
        /// Hides DataSet.Tables. Code that uses this type sees the FeatureTableCollection, while
        /// tables added by deserialization and merges live in base.Tables.
        /// </summary>
        internal new FeatureTables.FeatureTableCollection Tables
        {
            get
            {
                return this.tables;
            }
        }

        /// <summary>
        /// DataSet.Clone copies the schema but no rows and creates the same runtime type, so the
        /// cast holds.
        /// </summary>
        internal FeatureDataSet CloneTyped()
        {
            FeatureDataSet clone = ((FeatureDataSet)(base.Clone()));
            return clone;
        }

        /// <summary>
        /// Returning false here and in ShouldSerializeRelations keeps the Tables and Relations
        /// properties from being serialized as property values.
        /// </summary>
        protected override bool ShouldSerializeTables()
        {
            return false;
        }

        protected override bool ShouldSerializeRelations()
        {
            return false;
        }

        /// <summary>
        /// Reset clears the current content before the XML is read into a plain DataSet. Its
        /// settings are then copied over, and its tables are merged in with missing schema added.
        /// </summary>
        protected override void ReadXmlSerializable(System.Xml.XmlReader reader)
        {
            this.Reset();
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(reader);
            this.DataSetName = ds.DataSetName;
            this.Prefix = ds.Prefix;
            this.Namespace = ds.Namespace;
            this.Locale = ds.Locale;
            this.CaseSensitive = ds.CaseSensitive;
            this.EnforceConstraints = ds.EnforceConstraints;
            this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
        }

        protected override System.Xml.Schema.XmlSchema GetSchemaSerializable()
        {
            // The schema is written into memory, and the stream is rewound to 0 before being read
            // back; without the rewind the reader would start at the end and read nothing.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            this.WriteXmlSchema(new XmlTextWriter(stream, null));
            stream.Position = 0;
            return System.Xml.Schema.XmlSchema.Read(new XmlTextReader(stream), null);
        }

        private void InitClass()
        {
            this.tables = new FeatureTables.FeatureTableCollection();
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/FeatureDataSet.xsd";
            // The ar-SA locale governs culture-sensitive comparison and formatting in the tables,
            // and CaseSensitive false makes string comparisons ignore case.
            this.Locale = new System.Globalization.CultureInfo("ar-SA");
            this.CaseSensitive = false;
            this.EnforceConstraints = true;
        }

        private bool ShouldSerializeFeatureDataTable()
        {
            return false;
        }

        private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            System.ComponentModel.CollectionChangeAction action = e.Action;
        }
    }
}
