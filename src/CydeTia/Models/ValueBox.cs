namespace CydeTia.Models
{
    // ArcGIS layer info "advancedQueryCapabilities": { "supportsPagination" } (queries take resultOffset/resultRecordCount).
    public class ValueBox<TSupportsPagination>
    {
        public ValueBox(TSupportsPagination supportsPagination)
        {
            this.supportsPagination = supportsPagination;
        }

        public TSupportsPagination supportsPagination { get; }
    }
}
