/*
 * Admin view model for one field of a layer. It adds a layer Id, a field type, an SQL type string,
 * a required alias, include/nullable/editable/display flags and domain data to the shared
 * metadata.
 */
using System.ComponentModel.DataAnnotations;
using CydeTia.Models.Field;

namespace CydeTia.Models.AdminViewModels
{
    public class Field : MetaDataBase
    {
        public int LayerId { get; set; }
        public FieldType Type { get; set; }
        public string SqlType { get; set; }

        /// <summary>
        /// Model validation rejects a null or empty Alias and reports this message.
        /// </summary>
        [Required(ErrorMessage = "Alias is required")]
        public string Alias { get; set; }

        public bool IsIncluded { get; set; }
        public bool IsNullable { get; set; }
        public bool IsEditable { get; set; }
        public bool IsDisplay { get; set; }
        public string JsonDomain { get; set; }
        public object Domain { get; set; }
    }
}
