using NMG.Core.Domain;

namespace Admin.Layers
{
    internal partial class CatalogManager
    {
        // The missing piece of CatalogManager's delegate cache (the compiler's cache of ReadLayerTable's lambdas):
        // the geometry column goes last in an imported layer's table, the other columns before it.
        private sealed partial class DelegateCache
        {
            internal static readonly DelegateCache Instance = new DelegateCache();

            internal bool IsTextColumn(Column c)
            {
                return c.DataType == "geometry";
            }

            internal bool IsNotTextColumn(Column c)
            {
                return c.DataType != "geometry";
            }
        }
    }
}
