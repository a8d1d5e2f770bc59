/*
 * Holds the MIME type string for PNG image content.
 */
namespace CydeTia.Models
{
    public static class CydeTiaConstant
    {
        public const string ImagePngContentType = "image/png";
    }
}
