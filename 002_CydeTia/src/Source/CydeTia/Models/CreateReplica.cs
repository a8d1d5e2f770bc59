/*
 * Holds the values of a create-replica request, all as strings except the integer inSR: the
 * replica name, layers and layer queries, a geometry with its type, transport type and attachment
 * options.
 */
namespace CydeTia.Models
{
    public class CreateReplicaRequest
    {
        public string replicaName { get; set; }
        public string layers { get; set; }
        public string layerQueries { get; set; }
        public string geometry { get; set; }
        public string geometryType { get; set; }
        public int inSR { get; set; }
        public string transportType { get; set; }
        public string returnAttachments { get; set; }
        public string returnAttachmentDatabyURL { get; set; }
    }
}
