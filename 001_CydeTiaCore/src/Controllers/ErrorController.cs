/*
 * Saves an image as PNG into a memory stream and returns those bytes as one Base64 string.
 */
using System;
using System.Drawing;
using System.IO;


namespace ImageEncoding
{
    internal class ImageEncoder
    {
        public static string ToBase64Png(Image image)
        {
            using (var ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
