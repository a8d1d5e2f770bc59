/*
 * A generic wrapper whose single read-only property gives the JSON key. The caller chooses the
 * payload type.
 */
namespace CydeTia.Models
{
    // JSON reply of GET Export/CurrentTilesStatuses/{serviceId}: { TilesStatuses }.
    public class StatusListEnvelope<TTilesStatuses>
    {
        public StatusListEnvelope(TTilesStatuses tilesStatuses)
        {
            TilesStatuses = tilesStatuses;
        }

        public TTilesStatuses TilesStatuses { get; }
    }
}
