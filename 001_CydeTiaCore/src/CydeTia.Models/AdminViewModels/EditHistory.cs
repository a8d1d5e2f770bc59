/*
 * Records one batch of edits to a layer: who made it, when it was created, the added, updated and
 * deleted items as strings, and a rollback time. It is a plain data holder, and each property maps
 * straight to its field.
 */
using System;

namespace CydeTia.Models.AdminViewModels
{
    public class EditHistory
    {
        
        private int id;
        
        private int layerId;
        
        private string userName;
        
        /// <summary>
        /// Adds, Updates and Deletes are stored as given, and this class neither parses them nor
        /// checks their format.
        /// </summary>
        private string adds;
        
        private string updates;
        
        private string deletes;
        
        /// <summary>
        /// CreatedAt is not filled in automatically. It stays DateTime.MinValue until assigned, and
        /// its Kind (local or UTC) is whatever the caller sets.
        /// </summary>
        private System.DateTime createdAt;
        
        /// <summary>
        /// RollbackTime is a non-nullable DateTime, so an entry whose rollback time was never set
        /// carries DateTime.MinValue rather than null.
        /// </summary>
        private System.DateTime rollbackTime;

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public int LayerId
        {
            get
            {
                return this.layerId;
            }
            set
            {
                this.layerId = value;
            }
        }

        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
            }
        }

        public string Adds
        {
            get
            {
                return this.adds;
            }
            set
            {
                this.adds = value;
            }
        }

        public string Updates
        {
            get
            {
                return this.updates;
            }
            set
            {
                this.updates = value;
            }
        }

        public string Deletes
        {
            get
            {
                return this.deletes;
            }
            set
            {
                this.deletes = value;
            }
        }

        public System.DateTime CreatedAt
        {
            get
            {
                return this.createdAt;
            }
            set
            {
                this.createdAt = value;
            }
        }

        public System.DateTime RollbackTime
        {
            get
            {
                return this.rollbackTime;
            }
            set
            {
                this.rollbackTime = value;
            }
        }
    }
}
