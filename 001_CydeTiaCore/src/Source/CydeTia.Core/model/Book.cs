/*
 * Book record with a Guid identifier and three text properties, all virtual so subclasses can
 * override them.
 */
using System;

namespace CydeTia.Core.Odk
{
    public class Book
    {
        public virtual Guid Id { get; set; }

        public virtual string Title { get; set; }

        public virtual string Author { get; set; }

        public virtual string Genre { get; set; }
    }
}
