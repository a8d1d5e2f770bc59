// Stand-in for the GDAL/OSR C# bindings (osr_csharp.dll, namespace OSGeo.OSR): the members the code calls, over Debian's libgdal (PROJ) through P/Invoke.
using System;
using System.Linq;
using OSGeo.GDAL;

namespace OSGeo.OSR
{
    public class SpatialReference : IDisposable
    {
        private IntPtr handle;
        private readonly bool ownsHandle;
        private readonly object owner;

        // EPSG codes stop at 32767; the larger ones (102100, 102113...) are ESRI's.
        private const long MaxEpsgCode = 32767;

        // The callers pass WKT, "EPSG:n" or a bare code ("4326", "102100"), so the definition is read as GDAL's
        // user input (WKT, EPSG:n, ESRI:n, PROJ strings, well-known names such as WGS84); a bare code is EPSG:n up to
        // 32767 and ESRI:n above. Axis order is x = longitude/easting, y = latitude/northing, as in GDAL 2, whatever
        // the authority says (OAMS_TRADITIONAL_GIS_ORDER).
        public SpatialReference(string wkt)
        {
            handle = GdalNative.OSRNewSpatialReference(null);
            ownsHandle = true;
            if (!string.IsNullOrEmpty(wkt))
            {
                string definition = wkt.Trim();
                GdalNative.CPLErrorReset();
                int err;
                long code;
                if (definition.All(char.IsDigit) && long.TryParse(definition, out code))
                    err = GdalNative.OSRSetFromUserInput(handle, GdalNative.Utf8((code <= MaxEpsgCode ? "EPSG:" : "ESRI:") + definition));
                else
                    err = GdalNative.OSRSetFromUserInput(handle, GdalNative.Utf8(definition));
                if (err != 0)
                {
                    ApplicationException error = GdalNative.Error("OGR Error: Unsupported SRS");
                    Dispose();
                    throw error;
                }
            }
            GdalNative.OSRSetAxisMappingStrategy(handle, GdalNative.OAMS_TRADITIONAL_GIS_ORDER);
        }

        internal SpatialReference(IntPtr handle, bool ownsHandle, object owner)
        {
            this.handle = handle;
            this.ownsHandle = ownsHandle;
            this.owner = owner;
        }

        ~SpatialReference()
        {
            Dispose();
        }

        internal IntPtr Handle
        {
            get { return handle; }
        }

        public int ExportToWkt(out string argout)
        {
            IntPtr text;
            int err = GdalNative.OSRExportToWkt(handle, out text);
            argout = GdalNative.TakeUtf8(text);
            return err;
        }

        // 1 for a geographic (longitude/latitude) coordinate system, else 0.
        public int IsGeographic()
        {
            return GdalNative.OSRIsGeographic(handle);
        }

        public void Dispose()
        {
            lock (this)
            {
                if (handle != IntPtr.Zero && ownsHandle)
                    GdalNative.OSRRelease(handle);
                handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }

    public class CoordinateTransformation : IDisposable
    {
        private IntPtr handle;

        public CoordinateTransformation(SpatialReference src, SpatialReference dst)
        {
            GdalNative.CPLErrorReset();
            handle = GdalNative.OCTNewCoordinateTransformation(src.Handle, dst.Handle);
            GC.KeepAlive(src);
            GC.KeepAlive(dst);
            if (handle == IntPtr.Zero)
                throw GdalNative.Error("Unable to create coordinate transformation");
        }

        private CoordinateTransformation(IntPtr handle)
        {
            this.handle = handle;
        }

        ~CoordinateTransformation()
        {
            Dispose();
        }

        // inout = {x, y} or {x, y, z}, transformed in place. A point that cannot be transformed comes back as
        // HUGE_VAL (infinity), as in the binding, which does not report it.
        public void TransformPoint(double[] inout)
        {
            double[] x = { inout[0] };
            double[] y = { inout[1] };
            double[] z = { inout.Length > 2 ? inout[2] : 0.0 };
            GdalNative.OCTTransform(handle, 1, x, y, z);
            inout[0] = x[0];
            inout[1] = y[0];
            if (inout.Length > 2)
                inout[2] = z[0];
        }

        // The first nCount points of x, y (and z, may be null) transformed in place.
        public void TransformPoints(int nCount, double[] x, double[] y, double[] z)
        {
            if (nCount <= 0)
                return;
            GdalNative.OCTTransform(handle, nCount, x, y, z);
        }

        // The transformation the other way (target to source).
        public CoordinateTransformation GetInverse()
        {
            IntPtr inverse = GdalNative.OCTGetInverse(handle);
            if (inverse == IntPtr.Zero)
                throw GdalNative.Error("Unable to create the inverse coordinate transformation");
            return new CoordinateTransformation(inverse);
        }

        public void Dispose()
        {
            lock (this)
            {
                if (handle != IntPtr.Zero)
                    GdalNative.OCTDestroyCoordinateTransformation(handle);
                handle = IntPtr.Zero;
            }
            GC.SuppressFinalize(this);
        }
    }
}
