// Stand-in for the GDAL/OGR C# bindings (ogr_csharp.dll, namespace OSGeo.OGR): the members the code calls, over Debian's libgdal through P/Invoke.
using System;
using System.Collections.Generic;
using OSGeo.GDAL;
using OSGeo.OSR;

namespace OSGeo.OGR
{
    // OGRFieldType values (ogr_core.h).
    public enum FieldType
    {
        /// <summary>
        /// The binding's enum also names OFTIntegerList (1), OFTRealList (3), OFTBinary (8) and
        /// OFTInteger64List (13). Here those codes are left out, so a field of such a type comes
        /// back from GetFieldType as an unnamed FieldType value.
        /// </summary>
        OFTInteger = 0,
        OFTReal = 2,
        OFTString = 4,
        OFTStringList = 5,
        OFTWideString = 6,
        OFTWideStringList = 7,
        OFTDate = 9,
        OFTTime = 10,
        OFTDateTime = 11,
        OFTInteger64 = 12
    }

    public class Ogr
    {
        public static void RegisterAll()
        {
            GdalNative.OGRRegisterAll();
        }

        // null when no driver can open the file, as the binding does.
        public static DataSource Open(string utf8_path, int update)
        {
            IntPtr handle = GdalNative.OGROpen(GdalNative.Utf8(utf8_path), update, IntPtr.Zero);
            return handle == IntPtr.Zero ? null : new DataSource(handle);
        }
    }

    /// <summary>
    /// Each SWIG proxy class in the binding implements IDisposable. This Driver has no Dispose, and
    /// neither do Layer, FeatureDefn and FieldDefn here, so code that disposes them will not
    /// compile against this stub.
    /// </summary>
    public class Driver
    {
        internal readonly IntPtr Handle;

        internal Driver(IntPtr handle)
        {
            Handle = handle;
        }
    }

    public class DataSource : IDisposable
    {
        private IntPtr handle;

        internal DataSource(IntPtr handle)
        {
            this.handle = handle;
        }

        ~DataSource()
        {
            Dispose();
        }

        public Driver GetDriver()
        {
            IntPtr driver = GdalNative.OGR_DS_GetDriver(handle);
            return driver == IntPtr.Zero ? null : new Driver(driver);
        }

        public int GetLayerCount()
        {
            return GdalNative.OGR_DS_GetLayerCount(handle);
        }

        public Layer GetLayerByIndex(int index)
        {
            IntPtr layer = GdalNative.OGR_DS_GetLayer(handle, index);
            return layer == IntPtr.Zero ? null : new Layer(layer, this);
        }

        public void Dispose()
        {
            lock (this)
            {
                if (handle != IntPtr.Zero)
                {
                    GdalNative.OGR_DS_Destroy(handle);
                    handle = IntPtr.Zero;
                }
            }
            GC.SuppressFinalize(this);
        }
    }

    // Owned by its data source, which it keeps alive.
    public class Layer
    {
        private readonly IntPtr handle;
        private readonly DataSource owner;

        internal Layer(IntPtr handle, DataSource owner)
        {
            this.handle = handle;
            this.owner = owner;
        }

        // The layer's own spatial reference (not a copy); null when the source has none (e.g. no .prj).
        public SpatialReference GetSpatialRef()
        {
            IntPtr srs = GdalNative.OGR_L_GetSpatialRef(handle);
            return srs == IntPtr.Zero ? null : new SpatialReference(srs, false, this);
        }

        public FeatureDefn GetLayerDefn()
        {
            return new FeatureDefn(GdalNative.OGR_L_GetLayerDefn(handle), this);
        }

        public long GetFeatureCount(int force)
        {
            return GdalNative.OGR_L_GetFeatureCount(handle, force);
        }

        // The next feature, owned by the caller (Dispose it); null at the end of the layer.
        public Feature GetNextFeature()
        {
            IntPtr feature = GdalNative.OGR_L_GetNextFeature(handle);
            return feature == IntPtr.Zero ? null : new Feature(feature);
        }
    }

    public class FeatureDefn
    {
        private readonly IntPtr handle;
        private readonly object owner;

        internal FeatureDefn(IntPtr handle, object owner)
        {
            this.handle = handle;
            this.owner = owner;
        }

        public int GetFieldCount()
        {
            return GdalNative.OGR_FD_GetFieldCount(handle);
        }

        public FieldDefn GetFieldDefn(int i)
        {
            IntPtr field = GdalNative.OGR_FD_GetFieldDefn(handle, i);
            return field == IntPtr.Zero ? null : new FieldDefn(field, this);
        }
    }

    public class FieldDefn
    {
        private readonly IntPtr handle;
        private readonly object owner;

        internal FieldDefn(IntPtr handle, object owner)
        {
            this.handle = handle;
            this.owner = owner;
        }

        public FieldType GetFieldType()
        {
            return (FieldType)GdalNative.OGR_Fld_GetType(handle);
        }

        public string GetName()
        {
            return GdalNative.FromUtf8(GdalNative.OGR_Fld_GetNameRef(handle));
        }

        public string GetNameRef()
        {
            return GdalNative.FromUtf8(GdalNative.OGR_Fld_GetNameRef(handle));
        }

        public int IsNullable()
        {
            return GdalNative.OGR_Fld_IsNullable(handle);
        }
    }

    public class Feature : IDisposable
    {
        private IntPtr handle;

        internal Feature(IntPtr handle)
        {
            this.handle = handle;
        }

        ~Feature()
        {
            Dispose();
        }

        public long GetFID()
        {
            return GdalNative.OGR_F_GetFID(handle);
        }

        public int GetFieldCount()
        {
            return GdalNative.OGR_F_GetFieldCount(handle);
        }

        // True when the field holds a value. The callers read every "set" field as a value (a null date would make
        // DateTime(0,0,0)), which is GDAL 2.0/2.1's meaning, before null became a separate state of a set field.
        public bool IsFieldSet(int id)
        {
            // The binding's IsFieldSet calls OGR_F_IsFieldSet, which on GDAL 2.2 and later is true
            // for a field that is set to null. Here such a field reads as not set.
            return GdalNative.OGR_F_IsFieldSetAndNotNull(handle, id) != 0;
        }

        public int GetFieldAsInteger(int id)
        {
            return GdalNative.OGR_F_GetFieldAsInteger(handle, id);
        }

        public long GetFieldAsInteger64(int id)
        {
            return GdalNative.OGR_F_GetFieldAsInteger64(handle, id);
        }

        public double GetFieldAsDouble(int id)
        {
            return GdalNative.OGR_F_GetFieldAsDouble(handle, id);
        }

        public string GetFieldAsString(int id)
        {
            return GdalNative.FromUtf8(GdalNative.OGR_F_GetFieldAsString(handle, id));
        }

        // GDAL >= 2 signature (fractional seconds).
        public void GetFieldAsDateTime(int id, out int pnYear, out int pnMonth, out int pnDay, out int pnHour, out int pnMinute, out float pfSecond, out int pnTZFlag)
        {
            GdalNative.OGR_F_GetFieldAsDateTimeEx(handle, id, out pnYear, out pnMonth, out pnDay, out pnHour, out pnMinute, out pfSecond, out pnTZFlag);
        }

        // GDAL 1.x signature (whole seconds), still used by the older importer.
        public void GetFieldAsDateTime(int id, out int pnYear, out int pnMonth, out int pnDay, out int pnHour, out int pnMinute, out int pnSecond, out int pnTZFlag)
        {
            GdalNative.OGR_F_GetFieldAsDateTime(handle, id, out pnYear, out pnMonth, out pnDay, out pnHour, out pnMinute, out pnSecond, out pnTZFlag);
        }

        // The feature's own geometry (valid while the feature is not disposed); null when it has none.
        public Geometry GetGeometryRef()
        {
            IntPtr geometry = GdalNative.OGR_F_GetGeometryRef(handle);
            return geometry == IntPtr.Zero ? null : new Geometry(geometry, false, this);
        }

        public void Dispose()
        {
            lock (this)
            {
                if (handle != IntPtr.Zero)
                {
                    GdalNative.OGR_F_Destroy(handle);
                    handle = IntPtr.Zero;
                }
            }
            GC.SuppressFinalize(this);
        }
    }

    public class Geometry : IDisposable
    {
        private IntPtr handle;
        private readonly bool ownsHandle;
        private readonly object owner;

        internal Geometry(IntPtr handle, bool ownsHandle, object owner)
        {
            this.handle = handle;
            this.ownsHandle = ownsHandle;
            this.owner = owner;
        }

        ~Geometry()
        {
            Dispose();
        }

        public static Geometry CreateFromWkt(string input_string)
        {
            byte[] bytes = GdalNative.Utf8(input_string) ?? new byte[1];
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(bytes.Length);
            try
            {
                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, buffer, bytes.Length);
                IntPtr cursor = buffer;
                IntPtr geometry;
                GdalNative.CPLErrorReset();
                int err = GdalNative.OGR_G_CreateFromWkt(ref cursor, IntPtr.Zero, out geometry);
                if (err != 0 || geometry == IntPtr.Zero)
                    throw GdalNative.Error("OGR Error: Corrupt data");
                return new Geometry(geometry, true, null);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            }
        }

        public int ExportToWkt(out string argout)
        {
            IntPtr text;
            int err = GdalNative.OGR_G_ExportToWkt(handle, out text);
            argout = GdalNative.TakeUtf8(text);
            return err;
        }

        public string ExportToJson(string[] options)
        {
            List<IntPtr> allocations;
            IntPtr list = GdalNative.ToList(options, out allocations);
            try
            {
                return GdalNative.TakeUtf8(GdalNative.OGR_G_ExportToJsonEx(handle, list));
            }
            finally
            {
                GdalNative.FreeList(allocations);
            }
        }

        public string GetGeometryName()
        {
            return GdalNative.FromUtf8(GdalNative.OGR_G_GetGeometryName(handle));
        }

        public int GetGeometryCount()
        {
            return GdalNative.OGR_G_GetGeometryCount(handle);
        }

        // A part of this geometry (owned by it, which it keeps alive).
        public Geometry GetGeometryRef(int geom)
        {
            IntPtr part = GdalNative.OGR_G_GetGeometryRef(handle, geom);
            return part == IntPtr.Zero ? null : new Geometry(part, false, this);
        }

        public int GetPointCount()
        {
            return GdalNative.OGR_G_GetPointCount(handle);
        }

        public double GetX(int point)
        {
            return GdalNative.OGR_G_GetX(handle, point);
        }

        public double GetY(int point)
        {
            return GdalNative.OGR_G_GetY(handle, point);
        }

        public void Dispose()
        {
            lock (this)
            {
                if (handle != IntPtr.Zero && ownsHandle)
                    GdalNative.OGR_G_DestroyGeometry(handle);
                handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }
}
