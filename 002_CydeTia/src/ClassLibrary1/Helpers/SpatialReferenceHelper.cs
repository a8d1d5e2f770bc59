/*
 * Converts coordinates between the two WKT-defined systems held here, using the GDAL/OGR OSR
 * bindings. BuildTrans makes a CoordinateTransformation, which the caller then passes to one of
 * the Transform overloads: one for a single point, one for nested ring lists and one for parallel
 * x/y arrays. When the inverse flag is false, each latitude is first clamped to ±85.05112878.
 * Results go back to the caller through ref parameters.
 */
using OSGeo.OSR;
using System.Collections.Generic;
using System.Linq;

namespace CydeTia.Helpers
{
    internal static partial class SpatialReferenceHelper
    {
        // http://www.spatialreference.org/ref/epsg/4326/
        internal const string wkt4326 =
            "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";

        // http://www.spatialreference.org/ref/sr-org/102100/
        internal const string wkt102100 =
            "PROJCS[\"WGS_1984_Web_Mercator_Auxiliary_Sphere\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Mercator_Auxiliary_Sphere\"],PARAMETER[\"False_Easting\",0.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",0.0],PARAMETER[\"Standard_Parallel_1\",0.0],PARAMETER[\"Auxiliary_Sphere_Type\",0.0],UNIT[\"Meter\",1.0]]";
        /// <summary>
        /// 单图形坐标转换
        /// 方向:4326->102100 传入false,102100->4326 传入true
        /// </summary>
        internal static void Transform(ref double x, ref double y, CoordinateTransformation trans, bool isInverse = false)
        {
            // 经纬度坐标系下,数学转换,纬度坐标超出±85.05112878会造成bound异常
            if (!isInverse)// 非inverse,需要处理超出范围
                _removeOutOfRange(ref y);

            // TransformPoint writes the converted values back into this array, so copying them out
            // hands the result to the caller through x and y.
            double[] arr = new double[] { x, y };
            trans.TransformPoint(arr);
            x = arr[0];
            y = arr[1];
        }

        /// <summary>
        /// 坐标系转换工具
        /// </summary>
        internal static CoordinateTransformation BuildTrans(string sourceWkt, string targetWkt)
        {
            // The WKT strings are parsed here, so bad WKT fails at this point, before any point is
            // converted.
            SpatialReference sR = new SpatialReference(sourceWkt);
            SpatialReference tR = new SpatialReference(targetWkt);
            return new CoordinateTransformation(sR, tR);
        }

        /// <summary>
        /// 转换全部的rings集合
        /// </summary>
        internal static void Transform(ref List<List<List<double>>> rings, CoordinateTransformation trans, bool isConvertInverse)
        {
            // A new list is built and the input lists are only read. Only the first two values of
            // each point are kept, so any third value is dropped from the output.
            List<List<List<double>>> tmpRings = new List<List<List<double>>>();
            foreach (var item in rings)
            {
                var pairs = item.Select(p => p);
                double[] arrx = pairs.Select(p => p[0]).ToArray();
                double[] arry = pairs.Select(p => p[1]).ToArray();
                double[] ps = new double[arrx.Length];

                if (!isConvertInverse)// 非inverse,需要处理超出范围
                {
                    for (int i = 0; i < arry.Length; i++)
                        _removeOutOfRange(ref arry[i]);
                }
                // TransformPoints overwrites arrx and arry in place, and ps supplies zero heights.
                // For example, a forward y of 89 has already become 85.05112878 by this call.
                trans.TransformPoints(arrx.Length, arrx, arry, ps);
                List<List<double>> ring = new List<List<double>>();
                for (int i = 0; i < arrx.Length; i++)
                {
                    ring.Add(new List<double> { arrx[i], arry[i] });
                }
                tmpRings.Add(ring);
            }
            // Reassigning the ref parameter points the caller's variable at the new list.
            rings = tmpRings;
        }

        /// <summary>
        /// 转化points系数
        /// </summary>
        internal static void Transform(ref double[] xs, ref double[] ys, CoordinateTransformation trans, bool isConvertInverse)
        {
            if (!isConvertInverse)// 非inverse,需要处理超出范围
            {
                for (int i = 0; i < ys.Length; i++)
                    _removeOutOfRange(ref ys[i]);
            }
            // xs and ys are changed in place. The height array is a zero-filled scratch buffer,
            // and ys is taken to be as long as xs.
            trans.TransformPoints(xs.Length, xs, ys, new double[xs.Length]);
        }

        #region private
        /// <summary>
        /// 经纬度坐标系下,数学转换,纬度坐标超出±85.05112878会造成bound异常
        /// 设置为临界值
        /// </summary>
        private static void _removeOutOfRange(ref double y)
        {
            double min = -85.05112878;
            // Values inside the range are left as they are. For example, -90 becomes -85.05112878
            // and 90 becomes 85.05112878.
            double max = -1 * min;
            if (y < min)
            {
                y = min;
            }
            else if (y > max)
            {
                y = max;
            }
        }
        #endregion

    }
}
