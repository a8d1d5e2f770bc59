/*
 * Describes a database login whose stored Password holds the AES-encrypted form of the real
 * password. GetNotHashPassword decrypts it on first use through EncryptHelper.DecryptStringAES and
 * keeps the plain text in CachedPassword, so later calls skip decryption. ClearCachedPassword
 * empties that cache, so the next call decrypts again.
 */
using CydeTia.Helpers;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace CydeTia.Models.AdminViewModels
{
    public class Connection : CydeTia.Models.MetaDataBase
    {
        
        private string userName;
        
        private string password;
        
        private string databaseName;
        
        private bool isDefault;
        
        /// <summary>
        /// The field is private and its property is marked JsonIgnore, which keeps the decrypted
        /// text out of JSON output.
        /// </summary>
        private string cachedPassword;

        /// <summary>
        /// Required fails on a null or empty string, and the given message is what validation
        /// reports.
        /// </summary>
        [Required(ErrorMessage="User name is required")]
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

        [Required(ErrorMessage="Password is required")]
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        [Required(ErrorMessage="Database name is required")]
        public string DatabaseName
        {
            get
            {
                return this.databaseName;
            }
            set
            {
                this.databaseName = value;
            }
        }

        public bool IsDefault
        {
            get
            {
                return this.isDefault;
            }
            set
            {
                this.isDefault = value;
            }
        }

        [JsonIgnoreAttribute()]
        private string CachedPassword
        {
            get
            {
                return this.cachedPassword;
            }
            set
            {
                this.cachedPassword = value;
            }
        }

        /// <summary>
        /// A null or empty cache triggers decryption, so if the decrypted result is itself empty,
        /// every call decrypts again. Setting Password does not touch the cache, so the old plain
        /// text keeps being returned until ClearCachedPassword runs.
        /// </summary>
        public string GetNotHashPassword()
        {
            if (string.IsNullOrEmpty(this.CachedPassword))
            {
                this.CachedPassword = CydeTia.Helpers.EncryptHelper.DecryptStringAES(this.Password, "<AES_PASSPHRASE>");
            }

            return this.CachedPassword;
        }

        internal void ClearCachedPassword()
        {
            this.CachedPassword = "";
        }
    }
}
