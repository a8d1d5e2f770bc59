/*
 * Admin view models: login credentials, database connections, attachments, layer fields and simple
 * folder and domain records. Every record except the login model inherits the id, name, state and
 * disabled or deleted flags from MetaDataBase. The Required attributes supply the validation
 * messages. A connection keeps its password encrypted and decrypts it on demand, caching the plain
 * text until it is cleared.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace CydeTia.Models.AdminViewModels
{
    public class LoginViewModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class Connection : MetaDataBase
    {
        [Required(ErrorMessage = "User name is required")]
        public string UserName { get; set; }

        [Required(ErrorMessage = "Password is required")]
        public string Password { get; set; }

        [Required(ErrorMessage = "Database name is required")]
        public string DatabaseName { get; set; }

        public bool IsDefault { get; set; }

        [JsonIgnore]
        private string _passwordDctypted { get; set; }
        /// <summary>
        /// Decrypts Password with the shared resource key only when the cache is null or empty.
        /// Later calls return the cached text even if Password has changed since then.
        /// </summary>
        internal string GetDecryptedPassword()
        {
            if (string.IsNullOrEmpty(_passwordDctypted))
            {
                _passwordDctypted = Helpers.EncryptHelper.DecryptStringAES(Password, Resources2.ResourceStrings.SharedText);
            }
            return _passwordDctypted;
        }

        /// <summary>
        /// Returns the same decrypted text as GetDecryptedPassword, including its cached value.
        /// </summary>
        internal string GetNotHashPassword() => GetDecryptedPassword();

        /// <summary>
        /// Resetting the cache to empty makes the next GetDecryptedPassword call decrypt Password
        /// again.
        /// </summary>
        internal void ClearDecryptedPassword()
        {
            _passwordDctypted = "";
        }
    }

    public class Attachment : MetaDataBase
    {
        public string FolderName { get; set; }
        public long Size { get; set; }
        public string ContentType { get; set; }
        public int LayerId { get; set; }
        public int FeatureId { get; set; }
    }

    public class Field : MetaDataBase
    {
        public int LayerId { get; set; }
        public Models.Field.FieldType Type { get; set; }
        public string SqlType { get; set; }
        [Required(ErrorMessage = "Alias is required")]
        public string Alia { get; set; }
        public bool IsIncluded { get; set; }
        public bool IsNullable { get; set; }
        public bool IsEditable { get; set; }
        public bool IsDisplay { get; set; }
        public string JsonDomain { get; set; }
        public object Domain { get; set; }
    }

    /// <summary>
    /// Name is the only required member. The derived classes add their own rules.
    /// </summary>
    public class MetaDataBase
    {
        public int Id { get; set; }
        [Required(ErrorMessage = "Name is required")]
        public string Name { get; set; }
        public State State { get; set; }
        public bool IsDisabled { get; set; }
        public bool IsDeleted { get; set; }
    }

    public class Folder : MetaDataBase
    {

    }

    public class OriginDomain : MetaDataBase
    {

    }
}
