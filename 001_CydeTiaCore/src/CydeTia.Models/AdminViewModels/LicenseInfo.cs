/*
 * Bundles license details, stored as given: an optional expiry date, a VersionType value, two
 * evaluation-day counters and a hardware identifier.
 */
using System;

namespace CydeTia.Models.AdminViewModels
{
    public class LicenseInfo
    {
        
        /// <summary>
        /// Because the type is nullable, null means no expiry date is set, so readers must check
        /// HasValue before reading Value.
        /// </summary>
        private System.Nullable<System.DateTime> expiredDate;
        
        private VersionType versionType;
        
        /// <summary>
        /// Nothing here keeps CurrentEvaluationDay between 0 and TotalEvaluationDay. For example,
        /// Current 12 with Total 30 leaves 18 days, but Current 35 with Total 30 is accepted just
        /// the same.
        /// </summary>
        private int currentEvaluationDay;
        
        private int totalEvaluationDay;
        
        private string hardwareId;

        public System.Nullable<System.DateTime> ExpiredDate
        {
            get
            {
                return this.expiredDate;
            }
            set
            {
                this.expiredDate = value;
            }
        }

        public VersionType VersionType
        {
            get
            {
                return this.versionType;
            }
            set
            {
                this.versionType = value;
            }
        }

        public int CurrentEvaluationDay
        {
            get
            {
                return this.currentEvaluationDay;
            }
            set
            {
                this.currentEvaluationDay = value;
            }
        }

        public int TotalEvaluationDay
        {
            get
            {
                return this.totalEvaluationDay;
            }
            set
            {
                this.totalEvaluationDay = value;
            }
        }

        public string HardwareId
        {
            get
            {
                return this.hardwareId;
            }
            set
            {
                this.hardwareId = value;
            }
        }
    }
}
