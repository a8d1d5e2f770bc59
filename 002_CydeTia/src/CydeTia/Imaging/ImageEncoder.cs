/*
 * Encodes a System.Drawing image as PNG into an in-memory buffer and returns those bytes as a
 * Base64 string. The static constructor validates the license before the method can run.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CydeTia.Imaging
{
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class ImageEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static global::System.String ImageToBase64(global::System.Drawing.Image image)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                // The output is always PNG, whatever the source image's format, so anything
                // decoding the Base64 text gets PNG bytes.
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return System.Convert.ToBase64String(stream.ToArray());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ImageEncoder()
        {
            App.Startup2.NoOpHelper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ImageEncoder()
        {
            LicenseManager.Validate(typeof(ImageEncoder));
        }
    }
}
