/*
 * Reads vector layers through GDAL/OGR and loads their features into the feature store in batches,
 * reporting progress to a client hub. OpenDataSource opens a source read-only and returns one
 * table schema per layer, built by BuildTable, along with the layers themselves. ImportLayer then
 * walks one layer, turns each OGR feature into a FeatureVM through CreateFeatureVM and hands them
 * on in groups of 1000 to FlushFeatures, which reprojects each group through TransformFeatures,
 * grows the caller's extent and inserts the rows. Progress messages and several attribute
 * operations go through dynamic call sites that are built lazily and cached in static nested
 * classes shared by all instances.
 */
namespace SpatialDataImport {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Web;

    using CydeTia.Configs;
    using CydeTia.Helpers;
    using CydeTia.Models;
    using CydeTia.Services;

    using Microsoft.CSharp.RuntimeBinder;

    using NMG.Core.Domain;

    using OSGeo.GDAL;
    using OSGeo.OGR;
    using OSGeo.OSR;
    using CydeTia;
    using System.ComponentModel;

    using Licensing2;

    using Localization;

    using GeometryModel;

    using TypeMapping;

    using GeometryCore.Mapping;
    /// <summary>
    /// Names the provider that LicenseManager.Validate consults in the static constructor.
    /// </summary>
    [LicenseProviderAttribute(typeof(LicenseKeyProvider))]
    internal class LayerImporter
    {
        /// <summary>
        /// Created once per importer and used by FlushFeatures for every batch insert.
        /// </summary>
        private readonly CydeTia.Services.FeatureService featureService;
        /// <summary>
        /// Runs once, before the type is first used; LicenseManager.Validate throws if the license
        /// check fails, so no importer can be built without a valid license.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static LayerImporter() {
            LicenseManager.Validate(typeof(LayerImporter));
        }
        /// <summary>
        /// Each instance gets its own FeatureService, and the constructor sets a GDAL configuration
        /// option to a path under the web application's root folder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LayerImporter() {
            featureService = new CydeTia.Services.FeatureService();
            // GDAL configuration options are process-wide, so this setting affects every later
            // GDAL call, not just this instance.
            Gdal.SetConfigOption(StringTable.fCwWsYg3uJ(2934), (System.Web.HttpRuntime.AppDomainAppPath) + (StringTable.fCwWsYg3uJ(2956)));
        }
        /// <summary>
        /// Imports one OGR layer, reprojected to the spatial reference of the service named in
        /// layerConfig; extent comes back holding the bounds of all inserted features, or is left
        /// unchanged when no feature has geometry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ImportLayer(OSGeo.OGR.Layer layer, LayerConfig layerConfig, ref CydeTia.Models.Envelope extent, string connectionId, bool geometryFromAttributes) {
            List<FeatureVM> features = new List<FeatureVM>();
            // The layer's spatial reference may be null; the WKT then stays empty and the else
            // branch below supplies a fixed source reference instead.
            OSGeo.OSR.SpatialReference m_oSRS = layer.GetSpatialRef();
            string spatReferenceText = ("");
            if (m_oSRS != null) {
                m_oSRS.ExportToWkt(out spatReferenceText);
            }
            CoordinateTransformation trans = null;
            bool hasCurves = false;
            ServiceConfig svcCfg = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId, true);
            if (!string.IsNullOrEmpty(spatReferenceText)) {
                // The target reference is looked up by the service's configured wkid, so a missing
                // entry in Singleton.Lookup fails here before any feature is read.
                trans = SpatialReferenceHelper.BuildTrans(spatReferenceText, Singleton.Lookup[svcCfg.SpatialReference]);
                // hasCurves is set only when the source WKT contains a marker string, and it is
                // passed through to the geometry handler for every batch.
                if (spatReferenceText.Contains(StringTable.fCwWsYg3uJ(2988))) {
                    hasCurves = true;
                }
            }
            else {
                trans = SpatialReferenceHelper.BuildTrans(StringTable.fCwWsYg3uJ(3006), Singleton.Lookup[svcCfg.SpatialReference]);
            }
            FeatureDefn def = layer.GetLayerDefn();
            OSGeo.OGR.Feature feat;
            // Stays true until the first flush, so the first batch replaces the incoming extent
            // instead of being merged with it.
            bool environmentFirst = true;
            object hub = HubHelper.GetCurrentHub(connectionId);
            // Call sites must exist before the three progress calls below, which invoke members on
            // the hub object resolved at run time.
            InitProgressCallSites();
            ProgressCallSites.StatusCallSite.Target(ProgressCallSites.StatusCallSite, hub, StringTable.fCwWsYg3uJ(3340));
            // Passing 1 asks OGR to count the features even when that means scanning the layer, so
            // the hub gets a real total.
            ProgressCallSites.FeatureCountCallSite.Target(ProgressCallSites.FeatureCountCallSite, hub, (int)layer.GetFeatureCount(1));
            ProgressCallSites.ProgressResetCallSite.Target(ProgressCallSites.ProgressResetCallSite, hub, 0);
            while ((feat = layer.GetNextFeature()) != null){
                // The FeatureVM is stamped with the target wkid here, although its coordinates are
                // only reprojected later in FlushFeatures.
                FeatureVM featureVM = CreateFeatureVM(feat, def, svcCfg.SpatialReference, geometryFromAttributes);
                // Features without a usable geometry are dropped and never reach the store.
                if (featureVM != null && featureVM.GeometryBase != null){
                    features.Add(featureVM);
                }
                // Each OGR feature is disposed right after conversion, so the native memory stays
                // bounded to one feature.
                feat.Dispose();
                // Flushing at exactly 1000 keeps memory bounded; FlushFeatures returns a fresh
                // empty list, so the count starts again from zero.
                if (features.Count == 1000){
                    features = FlushFeatures(layerConfig, ref extent, features, trans, hasCurves, ref environmentFirst, connectionId);
                }
            }
            // Sends the remainder, for example 2500 features flush as 1000, 1000 and then these
            // last 500.
            if (features.Count > 0){
                features = FlushFeatures(layerConfig, ref extent, features, trans, hasCurves, ref environmentFirst, connectionId);
            }
        }
        /// <summary>
        /// Reprojects one batch, folds its bounds into extent and inserts it, returning a new empty
        /// list for the caller to keep filling.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private List<FeatureVM> FlushFeatures(LayerConfig layerConfig, ref CydeTia.Models.Envelope extent, List<FeatureVM> features, CoordinateTransformation trans, bool hasCurves, ref bool isFirstBatch, string connectionId) {
            var newEnv = new CydeTia.Models.Envelope();
            // newEnv is filled in by the geometry handler while it transforms the batch.
            TransformFeatures(features, trans, hasCurves, ref newEnv);
            if (isFirstBatch) {
                extent = newEnv;
                isFirstBatch = false;
            }
            else {
                // Union of the boxes: with extent xmin 10 and a batch xmin of 5, xmin becomes 5;
                // the max sides take the larger value in the same way.
                extent.xmin = Math.Min(newEnv.xmin, extent.xmin);
                extent.xmax = Math.Max(newEnv.xmax, extent.xmax);
                extent.ymin = Math.Min(newEnv.ymin, extent.ymin);
                extent.ymax = Math.Max(newEnv.ymax, extent.ymax);
            }
            // Rows are inserted only after reprojection, so the store receives coordinates in the
            // service's reference.
            featureService.InsertFeaturesForHub(layerConfig, features, connectionId);
            // A new list is returned instead of clearing the old one, so the list just handed to
            // the service is never changed afterwards.
            features = new List<FeatureVM>();
            return features;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TransformFeatures(List<FeatureVM> features, CoordinateTransformation trans, bool hasCurves, ref CydeTia.Models.Envelope envelope) {
            // Empty batches and a missing transformation leave both the features and the envelope
            // untouched.
            if (features.Count > 0 && trans != null) {
                // The handler is chosen from the first feature's geometry only and applied to the
                // whole batch; the list is passed by ref, so the handler may replace it.
                GeometryTypeMapper.GetHandler(features[0].GeometryBase).AbBjCZZoFGX(ref features, trans, hasCurves, ref envelope);
            }
        }
        /// <summary>
        /// Builds a FeatureVM from one OGR feature: the FID plus every field value goes into the
        /// attributes table, and the geometry comes either from the OGR geometry or from a text
        /// attribute; null means there is no geometry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal FeatureVM CreateFeatureVM(OSGeo.OGR.Feature feature, FeatureDefn featureDefn, int wkid, bool geometryFromAttributes) {
            FeatureVM featureVM = new FeatureVM { attributes = new Hashtable() };
            // The FID is stored under the same key that BuildTable uses for the identity primary
            // key, which is why a field with that name is skipped below.
            featureVM.attributes.Add(StringTable.fCwWsYg3uJ(3474), feature.GetFID());
            KeyValuePair<string, string> keyValuePair = default(KeyValuePair<string, string>);
            // Built only on first use; later calls find the static call sites already set.
            InitAttributeCallSites();
            for (int i = 0; i < feature.GetFieldCount(); i++) {
                FieldDefn fieldDefn = featureDefn.GetFieldDefn(i);
                object value = null;
                // Unset fields keep a null value but are still added to the attributes.
                if (feature.IsFieldSet(i)) {
                    FieldType fieldType = fieldDefn.GetFieldType();
                    switch (fieldType) {
                        case FieldType.OFTInteger:
                            value = feature.GetFieldAsInteger(i);
                            break;
                        case FieldType.OFTReal:
                            value = feature.GetFieldAsDouble(i);
                            break;
                        default:
                            if (fieldType == FieldType.OFTDate || fieldType == FieldType.OFTTime || fieldType == FieldType.OFTDateTime) {
                                int year;
                                int month;
                                int day;
                                int hour;
                                int minute;
                                int second;
                                int tzFlag;
                                feature.GetFieldAsDateTime(i, out year, out month, out day, out hour, out minute, out second, out tzFlag);
                                // OGR reports zero for missing date parts, which DateTime rejects,
                                // so year, month and day fall back to 1; a time-only value of
                                // 13:45:10 becomes 0001-01-01 13:45:10.
                                value = new DateTime(year == 0 ? 1 : year, month == 0 ? 1 : month, day == 0 ? 1 : day, hour, minute, (int)Math.Ceiling((double)second));
                            }
                            else {
                                value = feature.GetFieldAsString(i);
                            }
                            break;
                    }
                }
                string name = fieldDefn.GetName();
                // Case-insensitive match against the FID key, so a field of that name never
                // overwrites the FID added above.
                if (name.ToLower() != (StringTable.fCwWsYg3uJ(3474)).ToLower()) {
                    // The attribute is written through a dynamically bound member on the Hashtable
                    // with the field name and value.
                    AttributeCallSites.AttributeSetCallSite.Target(AttributeCallSites.AttributeSetCallSite, featureVM.attributes, name, value);
                    if (geometryFromAttributes && value != null) {
                        // prefix is taken from the value through dynamically bound calls: a member
                        // called with the '(' character, then index 0 of its result, then a member
                        // with no arguments.
                        object prefix = AttributeCallSites.ValueGetCallSite.Target(AttributeCallSites.ValueGetCallSite,
                            AttributeCallSites.IndexGetCallSite.Target(AttributeCallSites.IndexGetCallSite,
                                AttributeCallSites.CharIndexCallSite.Target(AttributeCallSites.CharIndexCallSite, value, '('), 0));
                        // A member of this class, resolved by name at run time, decides whether
                        // prefix counts as a geometry marker; its result is tested with the
                        // dynamic IsTrue operation.
                        object isMatch = AttributeCallSites.ContextCallSite.Target(AttributeCallSites.ContextCallSite, this, prefix);
                        if (AttributeCallSites.IsTrueCallSite.Target(AttributeCallSites.IsTrueCallSite, isMatch)) {
                            // The geometry text is the whole value with one table string replaced
                            // by empty, followed by one more dynamic member call.
                            object geometryText = AttributeCallSites.ValueUnwrapCallSite.Target(AttributeCallSites.ValueUnwrapCallSite,
                                AttributeCallSites.ReplaceCallSite.Target(AttributeCallSites.ReplaceCallSite, value, StringTable.fCwWsYg3uJ(3570), string.Empty));
                            // Overwritten by every matching field, so the last matching field in
                            // field order decides the geometry.
                            keyValuePair = AttributeCallSites.KeyValueConstructCallSite.Target(AttributeCallSites.KeyValueConstructCallSite, typeof(KeyValuePair<string, string>), prefix, geometryText);
                        }
                    }
                }
            }
            // In attribute mode the handler is picked by the kept prefix and parses the kept text;
            // when no field matched, the pair is still the default with null key and value.
            if (geometryFromAttributes) {
                GeometryTransformer transformer = GeometryTypeMapper.CreateHandlerByName(keyValuePair.Key);
                featureVM.GeometryBase = transformer.qBejCuGYPwQ(keyValuePair.Value);
            }
            else {
                OSGeo.OGR.Geometry geometryRef = feature.GetGeometryRef();
                // A feature without OGR geometry yields null, and ImportLayer skips it.
                if (geometryRef == null) { return null; }
                GeometryTransformer transformer = GeometryTypeMapper.CreateHandlerByName(geometryRef.GetGeometryName());
                featureVM.GeometryBase = transformer.FromOgrGeometry(geometryRef);
            }
            // A handler that cannot build a geometry also makes the feature be skipped.
            if (featureVM.GeometryBase == null) {
                return null;
            }
            ((WkidBasedSpatialReference)featureVM.GeometryBase.spatialReference).wkid = wkid;
            return featureVM;
        }
        /// <summary>
        /// Returns true only when a equals one of six fixed table strings; the comparison is
        /// ordinal and case-sensitive, and null matches none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool OxJ6buHv5(string a) {
            if (a == StringTable.fCwWsYg3uJ(3576) ||
                a == StringTable.fCwWsYg3uJ(3594) ||
                a == StringTable.fCwWsYg3uJ(3622) ||
                a == StringTable.fCwWsYg3uJ(3636) ||
                a == StringTable.fCwWsYg3uJ(3660) ||
                a == StringTable.fCwWsYg3uJ(3684)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Opens path read-only and returns one table schema per layer; layers and the returned
        /// list share the same order, so index i in one matches index i in the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<NMG.Core.Domain.Table> OpenDataSource(string path, out List<OSGeo.OGR.Layer> layers, out OSGeo.OGR.DataSource dataSource) {
            // Registers every OGR driver so Ogr.Open can detect the format on its own.
            Ogr.RegisterAll();
            // Update flag 0 opens the source read-only. The layers returned belong to dataSource,
            // so the caller must keep it alive and undisposed while using them.
            dataSource = Ogr.Open(path, 0);
            if (dataSource == null){
                // The message includes path, so a failed open shows which file was tried.
                throw new CustomException(StringTable.fCwWsYg3uJ(3718)+path+StringTable.fCwWsYg3uJ(3744));
            }
            if (dataSource.GetDriver() == null){
                throw new CustomException(StringTable.fCwWsYg3uJ(3792));
            }
            layers = new List<OSGeo.OGR.Layer>();
            List<NMG.Core.Domain.Table> list = new List<NMG.Core.Domain.Table>();
            for (int i = 0; i < dataSource.GetLayerCount(); i++) {
                OSGeo.OGR.Layer item = dataSource.GetLayerByIndex(i);
                if (item == null){
                    // The layer index is added to the message to show which layer failed.
                    throw new CustomException(StringTable.fCwWsYg3uJ(3830) + i);
                }
                list.Add(BuildTable(item));
                layers.Add(item);
            }
            return list;
        }
        /// <summary>
        /// Builds a schema from the layer's fields: one nullable column per field except the
        /// FID-named one, then one fixed extra column, and the FID as an int identity primary key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NMG.Core.Domain.Table BuildTable(OSGeo.OGR.Layer layer) {
            NMG.Core.Domain.Table table = new NMG.Core.Domain.Table();
            OSGeo.OGR.FeatureDefn layerDefn = layer.GetLayerDefn();
            table.Columns = new List<NMG.Core.Domain.Column>();
            for (int i = 0; i < layerDefn.GetFieldCount(); i++){
                OSGeo.OGR.FieldDefn fieldDefn = layerDefn.GetFieldDefn(i);
                string nameRef = fieldDefn.GetNameRef();
                if (!(nameRef.ToLower() == (StringTable.fCwWsYg3uJ(3474)).ToLower())){
                    NMG.Core.Domain.Column column = new NMG.Core.Domain.Column {
                        Name = nameRef,
                        IsNullable = true,
                        DataType = FieldTypeMapper.OgrTypeToSqlTypeName(fieldDefn.GetFieldType())
                    };
                    table.Columns.Add(column);
                }
            }
            // Added after the field columns, so it is always the last column; it does not get the
            // nullable flag the field columns have.
            table.Columns.Add(new NMG.Core.Domain.Column {
                Name = StringTable.fCwWsYg3uJ(3916), DataType = StringTable.fCwWsYg3uJ(3928)
            });
            // The key column reuses the FID attribute name, matching the key CreateFeatureVM fills
            // with feature.GetFID().
            table.PrimaryKey = new PrimaryKey {
                Columns = new List<NMG.Core.Domain.Column> { new NMG.Core.Domain.Column { Name = StringTable.fCwWsYg3uJ(3474), DataType = SqlDbType.Int.ToString(), IsIdentity = true } }
            };
            return table;
        }
        /// <summary>
        /// Turns each flag into an unnamed argument info, in order; the first entry describes the
        /// receiver of the dynamic call.
        /// </summary>
        private static CSharpArgumentInfo[] ArgumentInfos(params CSharpArgumentInfoFlags[] flags) {
            return flags.Select(flag => CSharpArgumentInfo.Create(flag, null)).ToArray();
        }
        /// <summary>
        /// Creates each progress call site only while it is null, so they are built once and reused
        /// by every later import.
        /// </summary>
        private static void InitProgressCallSites() {
            if (ProgressCallSites.StatusCallSite == null) {
                // Invokes a named member on the hub, discards the result and passes a constant
                // string as the one argument.
                ProgressCallSites.StatusCallSite = CallSite<Action<CallSite, object, string>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.fCwWsYg3uJ(3300), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)));
            }
            if (ProgressCallSites.FeatureCountCallSite == null) {
                // Same shape as the status call, but takes the feature total as a typed int that
                // is not a constant.
                ProgressCallSites.FeatureCountCallSite = CallSite<Action<CallSite, object, int>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.fCwWsYg3uJ(3380), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType)));
            }
            if (ProgressCallSites.ProgressResetCallSite == null) {
                // Called with the constant 0 from ImportLayer before the feature loop starts.
                ProgressCallSites.ProgressResetCallSite = CallSite<Action<CallSite, object, int>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.fCwWsYg3uJ(3418), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)));
            }
        }
        /// <summary>
        /// Lazily creates the dynamic call sites used by CreateFeatureVM, each built at most once
        /// while its field is still null.
        /// </summary>
        private static void InitAttributeCallSites() {
            if (AttributeCallSites.AttributeSetCallSite == null) {
                // The receiver and the name use compile-time types; the value argument stays
                // dynamic so any boxed field type can be passed.
                AttributeCallSites.AttributeSetCallSite = CallSite<Action<CallSite, Hashtable, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.ResultDiscarded, StringTable.fCwWsYg3uJ(3484), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.UseCompileTimeType, CSharpArgumentInfoFlags.UseCompileTimeType, CSharpArgumentInfoFlags.None)));
            }
            if (AttributeCallSites.ValueGetCallSite == null) {
                AttributeCallSites.ValueGetCallSite = CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.fCwWsYg3uJ(3494), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None)));
            }
            if (AttributeCallSites.IndexGetCallSite == null) {
                // Index access with a constant int, used with 0 on the result of the '(' call.
                AttributeCallSites.IndexGetCallSite = CallSite<Func<CallSite, object, int, object>>.Create(Binder.GetIndex(CSharpBinderFlags.None, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)));
            }
            if (AttributeCallSites.CharIndexCallSite == null) {
                AttributeCallSites.CharIndexCallSite = CallSite<Func<CallSite, object, char, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.fCwWsYg3uJ(3506), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant)));
            }
            if (AttributeCallSites.IsTrueCallSite == null) {
                // Converts the dynamic result of the name-resolved check into a bool for the if
                // test.
                AttributeCallSites.IsTrueCallSite = CallSite<Func<CallSite, object, bool>>.Create(Binder.UnaryOperation(CSharpBinderFlags.None, System.Linq.Expressions.ExpressionType.IsTrue, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None)));
            }
            if (AttributeCallSites.ContextCallSite == null) {
                // InvokeSimpleName binds the call as a plain method name on this LayerImporter
                // rather than on another object.
                AttributeCallSites.ContextCallSite = CallSite<Func<CallSite, LayerImporter, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.InvokeSimpleName, StringTable.fCwWsYg3uJ(3520), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.UseCompileTimeType, CSharpArgumentInfoFlags.None)));
            }
            if (AttributeCallSites.KeyValueConstructCallSite == null) {
                // IsStaticType marks the first argument as the type to construct, so the call
                // builds a KeyValuePair from prefix and geometry text.
                AttributeCallSites.KeyValueConstructCallSite = CallSite<Func<CallSite, Type, object, object, KeyValuePair<string, string>>>.Create(Binder.InvokeConstructor(CSharpBinderFlags.None, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.None)));
            }
            if (AttributeCallSites.ValueUnwrapCallSite == null) {
                // Binds the same member name as ValueGetCallSite in a separate site and is used on
                // the replaced geometry text.
                AttributeCallSites.ValueUnwrapCallSite = CallSite<Func<CallSite, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.fCwWsYg3uJ(3494), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None)));
            }
            if (AttributeCallSites.ReplaceCallSite == null) {
                // The search string is a constant and the replacement is a typed string, here
                // string.Empty.
                AttributeCallSites.ReplaceCallSite = CallSite<Func<CallSite, object, string, string, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, StringTable.fCwWsYg3uJ(3552), null, typeof(LayerImporter),
                    ArgumentInfos(CSharpArgumentInfoFlags.None, CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.Constant, CSharpArgumentInfoFlags.UseCompileTimeType)));
            }
        }
        /// <summary>
        /// Static, so these progress call sites are shared by every importer instance and built
        /// only once.
        /// </summary>
        private static class ProgressCallSites {
            public static CallSite<Action<CallSite, object, string>> StatusCallSite;
            public static CallSite<Action<CallSite, object, int>> FeatureCountCallSite;
            public static CallSite<Action<CallSite, object, int>> ProgressResetCallSite;
        }
        /// <summary>
        /// Static cache of the attribute call sites, filled by InitAttributeCallSites and read by
        /// CreateFeatureVM.
        /// </summary>
        private static class AttributeCallSites {
            public static CallSite<Action<CallSite, Hashtable, string, object>> AttributeSetCallSite;
            public static CallSite<Func<CallSite, object, char, object>> CharIndexCallSite;
            public static CallSite<Func<CallSite, object, int, object>> IndexGetCallSite;
            public static CallSite<Func<CallSite, object, object>> ValueGetCallSite;
            public static CallSite<Func<CallSite, LayerImporter, object, object>> ContextCallSite;
            public static CallSite<Func<CallSite, object, bool>> IsTrueCallSite;
            public static CallSite<Func<CallSite, object, string, string, object>> ReplaceCallSite;
            public static CallSite<Func<CallSite, object, object>> ValueUnwrapCallSite;
            public static CallSite<Func<CallSite, Type, object, object, KeyValuePair<string, string>>> KeyValueConstructCallSite;
        }
    }
}
