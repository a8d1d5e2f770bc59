/*
 * Reads vector data through GDAL/OGR and stores it. LoadTables opens a data source and returns
 * each layer together with a Table describing its columns, and ExportLayer then reads one of those
 * layers feature by feature. ExportLayer turns each feature into a FeatureVM, collects them in
 * batches of 1000, reprojects each batch, grows the caller's envelope, and hands the batch to the
 * shared FeatureLayerEditor. Progress values go to a hub looked up by name. The layers belong to
 * the returned DataSource, which must stay open until the export finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OSGeo.OSR;
using OSGeo.OGR;
using CydeTia;
using OSGeo.GDAL;

using NMG.Core.Domain;
using CydeTia.Helpers;

using CydeTia.Models;
using CydeTia.Configs;
using System.Data;
using NHibernate.Util;
using NHibernate.SqlCommand;
using NHibernate.SqlTypes;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using NHibernate;
using NHibernate.Transform;
using Envelope = CydeTia.Models.Envelope;
using Feature = OSGeo.OGR.Feature;
using Layer = OSGeo.OGR.Layer;

namespace SpatialExport
{
    internal class ShapefileLoader
    {
        FeatureEditing.FeatureLayerEditor featureLayerEditor;

        public ShapefileLoader()
        {
            featureLayerEditor = new FeatureEditing.FeatureLayerEditor();
            // GDAL configuration options apply to the whole process, so this path under the web
            // application's root affects every later GDAL/OGR call, not just this instance.
            Gdal.SetConfigOption(Localization.StringResources.GetString2(0x188C), System.Web.HttpRuntime.AppDomainAppPath + Localization.StringResources.GetString2(0x18A2));
        }

        internal void ExportLayer(Layer layer, LayerConfig layerconfig, ref Envelope envelope, string sHubName)
        {
            List<FeatureVM> features = new List<FeatureVM>();

            OSGeo.OSR.SpatialReference spatialReference = layer.GetSpatialRef();
            // Starts empty so that a layer with no spatial reference takes the else branch below.
            string spatialReferenceWkt = "";
            if (spatialReference != null)
            {
                spatialReference.ExportToWkt(out spatialReferenceWkt);
            }
            CoordinateTransformation aliasTransformation = null;
            bool isGeographicCoordinateSystem = false;
            if (!string.IsNullOrEmpty(spatialReferenceWkt))
            {
                // Builds the transform from the layer's own WKT to a fixed target definition. The
                // geographic flag below is set only when the WKT contains a given resource string,
                // and it is passed on to TransformFeatures.
                aliasTransformation = CoordinateTransformFactory.CreateTransform(spatialReferenceWkt, Localization.StringResources.GetString2(0x18C2));
                if (spatialReferenceWkt.Contains(Localization.StringResources.GetString2(0x1C18)))
                {
                    isGeographicCoordinateSystem = true;
                }
            }
            else
            {
                // A layer without a spatial reference is assumed to use a fixed source definition,
                // so its features are still transformed to the same target.
                aliasTransformation = CoordinateTransformFactory.CreateTransform(Localization.StringResources.GetString2(0x1C2A), Localization.StringResources.GetString2(0x18C2));
            }

            var layerDefn = layer.GetLayerDefn();
            Feature feature = null;
            bool isFirstTime = true;
            dynamic hub = HubHelper.GetCurrentHub(sHubName);
            hub.total(Localization.StringResources.GetString2(0x1D78));
            // Sends the initial progress values. GetFeatureCount(1) forces a full count even when
            // the driver cannot supply one cheaply.
            hub.totalScore(layer.GetFeatureCount(1));
            hub.success(0);

            // GetNextFeature continues from the layer's current read position, and nothing here
            // resets it.
            while ((feature = layer.GetNextFeature()) != null)
            {
                var bModel = BuildFeature(feature, layerDefn);
                // BuildFeature returns null for a feature without geometry, so such rows are
                // dropped. The native feature is still disposed below.
                if (bModel != null && bModel.GeometryBase != null)
                {
                    features.Add(bModel);
                }

                feature.Dispose();
                // The batch is flushed at exactly 1000 kept features, and AddToDatabase returns an
                // empty list, so counting starts again. For example, 2500 kept features are
                // written as 1000, 1000, and then 500 after the loop.
                if (features.Count == 1000)
                {
                    features = AddToDatabase(layerconfig, ref envelope, features, aliasTransformation, isGeographicCoordinateSystem, ref isFirstTime, sHubName);
                }
            }

            // Writes the last partial batch. With no features left, the envelope is not touched.
            if (features.Count > 0)
            {
                features = AddToDatabase(layerconfig, ref envelope, features, aliasTransformation, isGeographicCoordinateSystem, ref isFirstTime, sHubName);
            }
        }

        private List<FeatureVM> AddToDatabase(LayerConfig layerconfig, ref Envelope envelope, List<FeatureVM> features, CoordinateTransformation aliasTransformation, bool isGeographicCoordinateSystem, ref bool isFirstTime, string sHubName)
        {
            // If ApplyRecordStatistcsOnFeatures does nothing, this default envelope is what gets
            // merged.
            Envelope featureEnvelope = new Envelope();
            ApplyRecordStatistcsOnFeatures(features, aliasTransformation, isGeographicCoordinateSystem, ref featureEnvelope);
            // The first batch replaces the caller's envelope outright, and later batches widen it.
            // For example, batch one with x from 0 to 10 and batch two with x from -5 to 8 give x
            // from -5 to 10.
            if (isFirstTime)
            {
                envelope = featureEnvelope;
                isFirstTime = false;
            }
            else
            {
                envelope.xmin = Math.Min(featureEnvelope.xmin, envelope.xmin);
                envelope.xmax = Math.Max(featureEnvelope.xmax, envelope.xmax);
                envelope.ymin = Math.Min(featureEnvelope.ymin, envelope.ymin);
                envelope.ymax = Math.Max(featureEnvelope.ymax, envelope.ymax);
            }

            // Features are written after the transform, so the stored coordinates are the
            // transformed ones.
            featureLayerEditor.AddFeatures(layerconfig, features, sHubName);
            features = new List<FeatureVM>();
            return features;
        }

        private void ApplyRecordStatistcsOnFeatures(List<FeatureVM> features, CoordinateTransformation aliasTransformation, bool isGeographicCoordinateSystem, ref Envelope featureEnvelope)
        {
            if (features.Count > 0 && aliasTransformation != null)
            {
                // The converter is picked from the first feature's geometry, so the whole batch is
                // handled as that geometry type.
                GeometryConversion.GeometryTypeHelper.GetConverter(features[0].GeometryBase).TransformFeatures(ref features, aliasTransformation, isGeographicCoordinateSystem, ref featureEnvelope);
            }
        }

        #region ToTable

        internal FeatureVM BuildFeature(Feature feature, FeatureDefn defn)
        {
            FeatureVM item = new FeatureVM();

            // The FID goes in first under a resource key. A field with the same name, compared
            // case-insensitively, is skipped below; without that skip, Hashtable.Add would throw
            // on the duplicate key. Unset fields are stored as null.
            item.attributes = new Hashtable();

            item.attributes.Add(Localization.StringResources.GetString2(0x1DFE), feature.GetFID());

            for (int fieldIndex = 0; fieldIndex < feature.GetFieldCount(); fieldIndex++)
            {
                FieldDefn fdefn = defn.GetFieldDefn(fieldIndex);
                dynamic value = null;
                if (feature.IsFieldSet(fieldIndex) == true)
                {
                    FieldType fieldType = fdefn.GetFieldType();

                    switch (fieldType)
                    {
                        case FieldType.OFTInteger:
                            value = feature.GetFieldAsInteger(fieldIndex);
                            break;

                        case FieldType.OFTReal:
                            value = feature.GetFieldAsDouble(fieldIndex);
                            break;

                        case FieldType.OFTInteger64:
                            value = feature.GetFieldAsInteger64(fieldIndex);
                            break;

                        case FieldType.OFTDate:
                        case FieldType.OFTDateTime:
                        case FieldType.OFTTime:
                            int year, month, day, hour, minute, second, timezone;
                            float float_second;
                            feature.GetFieldAsDateTime(fieldIndex, out year, out month, out day, out hour, out minute, out float_second, out timezone);
                            // A year, month or day of 0 becomes 1, so a time-only value lands on
                            // 0001-01-01. Fractional seconds are rounded up, so 59.2 seconds
                            // becomes 60 and rolls into the next minute. The timezone value is
                            // ignored.
                            value = new DateTime(Math.Max(year, 1), Math.Max(month, 1), Math.Max(day, 1), hour, minute, 0).AddSeconds(Math.Ceiling(float_second));
                            break;
                        case FieldType.OFTString:
                        // String fields and any type not listed above are read as strings.
                        default:
                            value = feature.GetFieldAsString(fieldIndex);
                            break;
                    }
                }

                var fieldName = fdefn.GetName();
                if (fieldName.ToLower() != Localization.StringResources.GetString2(0x1DFE).ToLower())
                {
                    item.attributes.Add(fieldName, value);
                }
            }

            OSGeo.OGR.Geometry geomref = feature.GetGeometryRef();
            // Without geometry the whole feature is dropped, attributes included.
            if (geomref == null) return null;

            // The converter is chosen by the OGR geometry name, for example the name reported by a
            // polygon.
            var geometryBuilder = GeometryConversion.GeometryTypeHelper.CreateConverter(geomref.GetGeometryName());
            item.GeometryBase = geometryBuilder.FromOgrGeometry(geomref);

            return item;
        }

        #endregion ToTable

        internal List<Table> LoadTables(string featureClassPath, out List<Layer> _layers, out DataSource datasourceds)
        {
            Ogr.RegisterAll();
            // Opens the data source read-only, since 0 disables update mode. A null result means
            // no registered driver could open the path.
            datasourceds = Ogr.Open(featureClassPath, 0);
            if (datasourceds == null)
            {
                throw new App.Errors.UnsupportedServerException(Localization.StringResources.GetString2(0x1E12) + featureClassPath + Localization.StringResources.GetString2(0x1E2C));
            }

            if (datasourceds.GetDriver() == null)
            {
                throw new App.Errors.UnsupportedServerException(Localization.StringResources.GetString2(0x1E5C));
            }

            _layers = new List<Layer>();
            List<Table> result = new List<Table>();
            // Tables and layers are added in the same index order, so result[i] describes
            // _layers[i].
            for (int iLayer = 0; iLayer < datasourceds.GetLayerCount(); iLayer++)
            {
                Layer ilayer = datasourceds.GetLayerByIndex(iLayer);
                if (ilayer == null)
                {
                    throw new App.Errors.UnsupportedServerException(Localization.StringResources.GetString2(0x1E82) + iLayer);
                }

                result.Add(AddToModelTables(ilayer));
                _layers.Add(ilayer);
            }
            return result;
        }

        /// <summary>
        /// Builds one column per field except the field named like the FID key. It then appends one
        /// fixed extra column, and declares a separate integer identity primary key under the FID
        /// name.
        /// </summary>
        private Table AddToModelTables(Layer ilayer)
        {
            Table itable = new Table();
            var defn = ilayer.GetLayerDefn();

            itable.Columns = new List<Column>();
            for (int fieldIndex = 0; fieldIndex < defn.GetFieldCount(); fieldIndex++)
            {
                FieldDefn fdefn = defn.GetFieldDefn(fieldIndex);
                var columnName = fdefn.GetNameRef();
                if (columnName.ToLower() != Localization.StringResources.GetString2(0x1DFE).ToLower())
                {
                    var column = new Column();
                    column.Name = columnName;
                    // OGR reports nullability as 1 or 0.
                    column.IsNullable = fdefn.IsNullable() == 1 ? true : false;
                    // The field type is mapped to a SQL type name so that the column can be
                    // created in the database.
                    column.DataType = TypeMapping.FieldTypeMapper.OgrTypeToSqlTypeName(fdefn.GetFieldType());
                    itable.Columns.Add(column);
                }
            }

            itable.Columns.Add(new Column()
            {
                Name = Localization.StringResources.GetString2(0x1ED8),
                DataType = Localization.StringResources.GetString2(0x1EE4)
            });

            itable.PrimaryKey = new PrimaryKey()
            {
                Columns = new List<Column>()
                {
                   new Column(){ Name =  Localization.StringResources.GetString2(0x1DFE), DataType = SqlDbType.Int.ToString(), IsIdentity = true }
                }
            };

            return itable;
        }
    }
}
