using System.Drawing;

namespace CydeTia.Models
{
    // A symbol drawn as one image at each point (simple and picture marker symbols).
    public interface IPointSymbol
    {
        Image GetImage();
    }
}
