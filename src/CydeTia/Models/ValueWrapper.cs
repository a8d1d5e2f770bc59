/*
 * An immutable one-property wrapper. The lowercase property name is kept as is, so a default
 * serializer writes the expected JSON key.
 */
namespace CydeTia.Models
{
    // ArcGIS layer info "ownershipBasedAccessControlForFeatures": { "allowOthersToQuery" }.
    public class ValueWrapper<TAllowOthersToQuery>
    {
        public ValueWrapper(TAllowOthersToQuery allowOthersToQuery)
        {
            this.allowOthersToQuery = allowOthersToQuery;
        }

        public TAllowOthersToQuery allowOthersToQuery { get; }
    }
}
