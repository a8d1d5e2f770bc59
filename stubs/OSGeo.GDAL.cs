// Stand-in for the GDAL C# bindings (gdal_csharp.dll, namespace OSGeo.GDAL): the members the code calls, over Debian's libgdal through P/Invoke.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace OSGeo.GDAL
{
    /// <summary>
    /// Only SetConfigOption is defined here, while the binding's Gdal class has many more static
    /// members, so a call to any other one will not compile against this stub.
    /// </summary>
    public class Gdal
    {
        public static void SetConfigOption(string key, string value)
        {
            GdalNative.CPLSetConfigOption(GdalNative.Utf8(key), GdalNative.Utf8(value));
        }
    }

    // The native entry points of libgdal (C API) shared by the OSGeo.GDAL/OGR/OSR stand-ins.
    internal static class GdalNative
    {
        // Debian's soname; Mono and .NET load it by this name without a dllmap.
        internal const string Lib = "libgdal.so.32";

        // ---- CPL ----
        [DllImport(Lib)] internal static extern void CPLSetConfigOption(byte[] key, byte[] value);
        [DllImport(Lib)] internal static extern IntPtr CPLGetLastErrorMsg();
        [DllImport(Lib)] internal static extern void CPLErrorReset();
        [DllImport(Lib)] internal static extern void VSIFree(IntPtr p);

        // ---- OGR data sources, layers, features ----
        [DllImport(Lib)] internal static extern void OGRRegisterAll();
        [DllImport(Lib)] internal static extern IntPtr OGROpen(byte[] name, int update, IntPtr driverList);
        [DllImport(Lib)] internal static extern int OGR_DS_GetLayerCount(IntPtr ds);
        [DllImport(Lib)] internal static extern IntPtr OGR_DS_GetLayer(IntPtr ds, int index);
        [DllImport(Lib)] internal static extern IntPtr OGR_DS_GetDriver(IntPtr ds);
        [DllImport(Lib)] internal static extern void OGR_DS_Destroy(IntPtr ds);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetSpatialRef(IntPtr layer);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetLayerDefn(IntPtr layer);
        [DllImport(Lib)] internal static extern long OGR_L_GetFeatureCount(IntPtr layer, int force);
        [DllImport(Lib)] internal static extern IntPtr OGR_L_GetNextFeature(IntPtr layer);
        [DllImport(Lib)] internal static extern long OGR_F_GetFID(IntPtr feature);
        [DllImport(Lib)] internal static extern int OGR_F_GetFieldCount(IntPtr feature);
        [DllImport(Lib)] internal static extern int OGR_F_IsFieldSetAndNotNull(IntPtr feature, int index);
        [DllImport(Lib)] internal static extern int OGR_F_GetFieldAsInteger(IntPtr feature, int index);
        [DllImport(Lib)] internal static extern long OGR_F_GetFieldAsInteger64(IntPtr feature, int index);
        [DllImport(Lib)] internal static extern double OGR_F_GetFieldAsDouble(IntPtr feature, int index);
        [DllImport(Lib)] internal static extern IntPtr OGR_F_GetFieldAsString(IntPtr feature, int index);
        [DllImport(Lib)] internal static extern int OGR_F_GetFieldAsDateTime(IntPtr feature, int index, out int year, out int month, out int day, out int hour, out int minute, out int second, out int tzFlag);
        [DllImport(Lib)] internal static extern int OGR_F_GetFieldAsDateTimeEx(IntPtr feature, int index, out int year, out int month, out int day, out int hour, out int minute, out float second, out int tzFlag);
        [DllImport(Lib)] internal static extern IntPtr OGR_F_GetGeometryRef(IntPtr feature);
        [DllImport(Lib)] internal static extern void OGR_F_Destroy(IntPtr feature);
        [DllImport(Lib)] internal static extern int OGR_FD_GetFieldCount(IntPtr defn);
        [DllImport(Lib)] internal static extern IntPtr OGR_FD_GetFieldDefn(IntPtr defn, int index);
        [DllImport(Lib)] internal static extern int OGR_Fld_GetType(IntPtr field);
        [DllImport(Lib)] internal static extern IntPtr OGR_Fld_GetNameRef(IntPtr field);
        [DllImport(Lib)] internal static extern int OGR_Fld_IsNullable(IntPtr field);

        // ---- OGR geometries ----
        [DllImport(Lib)] internal static extern int OGR_G_CreateFromWkt(ref IntPtr text, IntPtr srs, out IntPtr geometry);
        [DllImport(Lib)] internal static extern int OGR_G_ExportToWkt(IntPtr geometry, out IntPtr text);
        [DllImport(Lib)] internal static extern IntPtr OGR_G_ExportToJsonEx(IntPtr geometry, IntPtr options);
        [DllImport(Lib)] internal static extern IntPtr OGR_G_GetGeometryName(IntPtr geometry);
        [DllImport(Lib)] internal static extern int OGR_G_GetGeometryCount(IntPtr geometry);
        [DllImport(Lib)] internal static extern IntPtr OGR_G_GetGeometryRef(IntPtr geometry, int index);
        [DllImport(Lib)] internal static extern int OGR_G_GetPointCount(IntPtr geometry);
        [DllImport(Lib)] internal static extern double OGR_G_GetX(IntPtr geometry, int index);
        [DllImport(Lib)] internal static extern double OGR_G_GetY(IntPtr geometry, int index);
        [DllImport(Lib)] internal static extern void OGR_G_DestroyGeometry(IntPtr geometry);

        // ---- OSR ----
        [DllImport(Lib)] internal static extern IntPtr OSRNewSpatialReference(byte[] wkt);
        [DllImport(Lib)] internal static extern int OSRSetFromUserInput(IntPtr srs, byte[] definition);
        [DllImport(Lib)] internal static extern int OSRExportToWkt(IntPtr srs, out IntPtr text);
        [DllImport(Lib)] internal static extern void OSRSetAxisMappingStrategy(IntPtr srs, int strategy);
        [DllImport(Lib)] internal static extern int OSRIsGeographic(IntPtr srs);
        [DllImport(Lib)] internal static extern void OSRRelease(IntPtr srs);
        [DllImport(Lib)] internal static extern IntPtr OCTNewCoordinateTransformation(IntPtr source, IntPtr target);
        [DllImport(Lib)] internal static extern int OCTTransform(IntPtr ct, int count, [In, Out] double[] x, [In, Out] double[] y, [In, Out] double[] z);
        [DllImport(Lib)] internal static extern IntPtr OCTGetInverse(IntPtr ct);
        [DllImport(Lib)] internal static extern void OCTDestroyCoordinateTransformation(IntPtr ct);

        internal const int OAMS_TRADITIONAL_GIS_ORDER = 0;

        // A .NET string as a NUL-terminated UTF-8 buffer (GDAL's text encoding); null stays null.
        internal static byte[] Utf8(string text)
        {
            if (text == null)
                return null;
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            Array.Resize(ref bytes, bytes.Length + 1);
            return bytes;
        }

        // A NUL-terminated UTF-8 string owned by GDAL, copied into a .NET string; NULL gives null.
        internal static string FromUtf8(IntPtr text)
        {
            if (text == IntPtr.Zero)
                return null;
            int length = 0;
            while (Marshal.ReadByte(text, length) != 0)
                length++;
            byte[] bytes = new byte[length];
            Marshal.Copy(text, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }

        // A string that GDAL allocated for the caller: copied, then freed with CPLFree/VSIFree.
        internal static string TakeUtf8(IntPtr text)
        {
            try
            {
                return FromUtf8(text);
            }
            finally
            {
                if (text != IntPtr.Zero)
                    VSIFree(text);
            }
        }

        // A NULL-terminated char** list (CSL) built in unmanaged memory; free it with FreeList.
        internal static IntPtr ToList(string[] items, out List<IntPtr> allocations)
        {
            allocations = new List<IntPtr>();
            if (items == null)
                return IntPtr.Zero;
            IntPtr list = Marshal.AllocHGlobal(IntPtr.Size * (items.Length + 1));
            allocations.Add(list);
            for (int i = 0; i < items.Length; i++)
            {
                byte[] bytes = Utf8(items[i]);
                IntPtr item = Marshal.AllocHGlobal(bytes.Length);
                Marshal.Copy(bytes, 0, item, bytes.Length);
                allocations.Add(item);
                Marshal.WriteIntPtr(list, IntPtr.Size * i, item);
            }
            Marshal.WriteIntPtr(list, IntPtr.Size * items.Length, IntPtr.Zero);
            return list;
        }

        internal static void FreeList(List<IntPtr> allocations)
        {
            foreach (IntPtr p in allocations)
                Marshal.FreeHGlobal(p);
        }

        // The binding raises ApplicationException with GDAL's last error message when a call fails.
        internal static ApplicationException Error(string fallback)
        {
            string message = FromUtf8(CPLGetLastErrorMsg());
            return new ApplicationException(string.IsNullOrEmpty(message) ? fallback : message);
        }
    }
}
