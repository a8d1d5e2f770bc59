/*
 * Plain record that holds an integer Id and a Wkt string, with no validation or behavior.
 */
using System.ComponentModel.DataAnnotations;

namespace CydeTia.Models.AdminViewModels
{
    public class SpatialReferenceRecord
    {
        public int Id { get; set; }
        public string Wkt { get; set; }
    }
}
