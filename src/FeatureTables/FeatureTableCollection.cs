using System.Collections.ObjectModel;
using CydeTia.ExportMaps.Runtime;

namespace FeatureTables
{
    // The feature tables of a FeatureDataSet (FeatureDataSets.FeatureDataSet.Tables): the typed view of its tables.
    internal class FeatureTableCollection : Collection<FeatureDataTable>
    {
    }
}
