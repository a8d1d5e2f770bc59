/*
 * Serializable model pairing a numeric id with a field name and display label, set at construction
 * or left empty.
 */
using System;
using System.Web;

namespace CydeTia.Models.AdminViewModels
{
    [Serializable]
    public partial class Field
    {
        public Field()
        {

        }

        public Field(int id, string field, string label)
        {
            this.Id = id;
            this.Name = field;
            this.Label = label;
        }

    }
}
