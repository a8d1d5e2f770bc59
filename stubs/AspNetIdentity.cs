// Stand-in for ASP.NET Identity 2 core, Microsoft.AspNet.Identity (not served): user manager over a user store,
// validation of new users, PBKDF2 password hashes (the Identity 2 format, made by System.Web.Helpers.Crypto),
// the claims identity of a signed-in user, and the sync extensions and IIdentity.GetUserId() that the code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity
{
    public interface IUser<out TKey>
    {
        TKey Id { get; }

        string UserName { get; set; }
    }

    public interface IUser : IUser<string>
    {
    }

    public interface IUserStore<TUser, in TKey> : IDisposable where TUser : class, IUser<TKey>
    {
        Task CreateAsync(TUser user);

        Task UpdateAsync(TUser user);

        Task DeleteAsync(TUser user);

        Task<TUser> FindByIdAsync(TKey userId);

        Task<TUser> FindByNameAsync(string userName);
    }

    public interface IUserStore<TUser> : IUserStore<TUser, string> where TUser : class, IUser<string>
    {
    }

    public interface IUserPasswordStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
    {
        Task SetPasswordHashAsync(TUser user, string passwordHash);

        Task<string> GetPasswordHashAsync(TUser user);
    }

    public interface IUserClaimStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
    {
        Task<IList<Claim>> GetClaimsAsync(TUser user);
    }

    public interface IUserSecurityStampStore<TUser, in TKey> : IUserStore<TUser, TKey> where TUser : class, IUser<TKey>
    {
        Task SetSecurityStampAsync(TUser user, string stamp);

        Task<string> GetSecurityStampAsync(TUser user);
    }

    public enum PasswordVerificationResult
    {
        Failed,
        Success,
        SuccessRehashNeeded
    }

    public interface IPasswordHasher
    {
        string HashPassword(string password);

        PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword);
    }

    // PBKDF2 (HMAC-SHA1, 1000 iterations, 128-bit salt, 256-bit subkey), base64 of 0x00|salt|subkey: ASP.NET Identity 2's format.
    public class PasswordHasher : IPasswordHasher
    {
        public virtual string HashPassword(string password)
        {
            return System.Web.Helpers.Crypto.HashPassword(password);
        }

        public virtual PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword)
        {
            if (string.IsNullOrEmpty(hashedPassword) || providedPassword == null)
            {
                return PasswordVerificationResult.Failed;
            }
            try
            {
                return System.Web.Helpers.Crypto.VerifyHashedPassword(hashedPassword, providedPassword)
                    ? PasswordVerificationResult.Success
                    : PasswordVerificationResult.Failed;
            }
            catch (FormatException)
            {
                return PasswordVerificationResult.Failed;
            }
        }
    }

    public class IdentityResult
    {
        private static readonly IdentityResult SuccessResult = new IdentityResult(true);

        public IdentityResult(params string[] errors) : this((IEnumerable<string>)errors)
        {
        }

        public IdentityResult(IEnumerable<string> errors)
        {
            Errors = (errors ?? Enumerable.Empty<string>()).ToList();
            Succeeded = false;
        }

        protected IdentityResult(bool success)
        {
            Succeeded = success;
            Errors = new string[0];
        }

        public bool Succeeded { get; }

        public IEnumerable<string> Errors { get; }

        public static IdentityResult Success => SuccessResult;

        public static IdentityResult Failed(params string[] errors) => new IdentityResult(errors);
    }

    public static class DefaultAuthenticationTypes
    {
        public const string ApplicationCookie = "ApplicationCookie";

        public const string ExternalCookie = "ExternalCookie";

        public const string TwoFactorCookie = "TwoFactorCookie";
    }

    public static class IdentityClaimTypes
    {
        public const string IdentityProvider = "http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider";

        public const string SecurityStamp = "AspNet.Identity.SecurityStamp";
    }

    public class UserManager<TUser, TKey> : IDisposable where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        private const int RequiredPasswordLength = 6;

        public UserManager(IUserStore<TUser, TKey> store)
        {
            Store = store ?? throw new ArgumentNullException(nameof(store));
            PasswordHasher = new PasswordHasher();
        }

        protected internal IUserStore<TUser, TKey> Store { get; set; }

        public IPasswordHasher PasswordHasher { get; set; }

        private IUserPasswordStore<TUser, TKey> PasswordStore =>
            Store as IUserPasswordStore<TUser, TKey> ?? throw new NotSupportedException("Store does not implement IUserPasswordStore<TUser>.");

        public virtual async Task<IdentityResult> CreateAsync(TUser user)
        {
            var result = await ValidateUserAsync(user);
            if (!result.Succeeded)
            {
                return result;
            }
            if (Store is IUserSecurityStampStore<TUser, TKey> stamps)
            {
                await stamps.SetSecurityStampAsync(user, Guid.NewGuid().ToString());
            }
            await Store.CreateAsync(user);
            return IdentityResult.Success;
        }

        public virtual async Task<IdentityResult> CreateAsync(TUser user, string password)
        {
            var result = ValidatePassword(password);
            if (!result.Succeeded)
            {
                return result;
            }
            await PasswordStore.SetPasswordHashAsync(user, PasswordHasher.HashPassword(password));
            return await CreateAsync(user);
        }

        public virtual async Task<IdentityResult> UpdateAsync(TUser user)
        {
            var result = await ValidateUserAsync(user);
            if (!result.Succeeded)
            {
                return result;
            }
            await Store.UpdateAsync(user);
            return IdentityResult.Success;
        }

        /// <summary>
        /// A null user goes straight to the store in this stub; Identity's UserManager throws
        /// ArgumentNullException before touching the store.
        /// </summary>
        public virtual async Task<IdentityResult> DeleteAsync(TUser user)
        {
            await Store.DeleteAsync(user);
            return IdentityResult.Success;
        }

        public virtual Task<TUser> FindByIdAsync(TKey userId) => Store.FindByIdAsync(userId);

        public virtual Task<TUser> FindByNameAsync(string userName)
        {
            if (userName == null)
            {
                throw new ArgumentNullException(nameof(userName));
            }
            return Store.FindByNameAsync(userName);
        }

        public virtual async Task<TUser> FindAsync(string userName, string password)
        {
            var user = await FindByNameAsync(userName);
            if (user == null)
            {
                return null;
            }
            return await CheckPasswordAsync(user, password) ? user : null;
        }

        public virtual async Task<bool> CheckPasswordAsync(TUser user, string password)
        {
            if (user == null)
            {
                return false;
            }
            var hash = await PasswordStore.GetPasswordHashAsync(user);
            return PasswordHasher.VerifyHashedPassword(hash, password) != PasswordVerificationResult.Failed;
        }

        // The identity of a signed-in user: id, name, identity provider, security stamp and the user's stored claims.
        public virtual async Task<ClaimsIdentity> CreateIdentityAsync(TUser user, string authenticationType)
        {
            // No role claims are added in this stub, unlike Identity's ClaimsIdentityFactory,
            // which adds one ClaimTypes.Role claim per role when the store supports roles.
            var identity = new ClaimsIdentity(authenticationType, ClaimTypes.Name, ClaimTypes.Role);
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, Convert.ToString(user.Id), ClaimValueTypes.String));
            identity.AddClaim(new Claim(ClaimTypes.Name, user.UserName ?? string.Empty, ClaimValueTypes.String));
            identity.AddClaim(new Claim(IdentityClaimTypes.IdentityProvider, "ASP.NET Identity", ClaimValueTypes.String));
            if (Store is IUserSecurityStampStore<TUser, TKey> stamps)
            {
                identity.AddClaim(new Claim(IdentityClaimTypes.SecurityStamp, await stamps.GetSecurityStampAsync(user) ?? string.Empty));
            }
            if (Store is IUserClaimStore<TUser, TKey> claims)
            {
                identity.AddClaims(await claims.GetClaimsAsync(user));
            }
            return identity;
        }

        // A user needs a user name that no other user has.
        private async Task<IdentityResult> ValidateUserAsync(TUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            // Only blank and duplicate names fail in this stub; Identity's default UserValidator
            // also rejects names with characters other than letters, digits, @, _ and . because
            // AllowOnlyAlphanumericUserNames is on by default.
            if (string.IsNullOrWhiteSpace(user.UserName))
            {
                return IdentityResult.Failed("Name cannot be null or empty.");
            }
            var owner = await Store.FindByNameAsync(user.UserName);
            if (owner != null && !owner.Id.Equals(user.Id))
            {
                return IdentityResult.Failed(string.Format("Name {0} is already taken.", user.UserName));
            }
            return IdentityResult.Success;
        }

        private static IdentityResult ValidatePassword(string password)
        {
            if (string.IsNullOrWhiteSpace(password) || password.Length < RequiredPasswordLength)
            {
                return IdentityResult.Failed(string.Format("Passwords must be at least {0} characters.", RequiredPasswordLength));
            }
            return IdentityResult.Success;
        }

        /// <summary>
        /// With no disposed flag, a second Dispose disposes the store again and later calls go
        /// through; Identity's UserManager disposes the store once and then throws
        /// ObjectDisposedException on use.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Store.Dispose();
            }
        }
    }

    public class UserManager<TUser> : UserManager<TUser, string> where TUser : class, IUser<string>
    {
        public UserManager(IUserStore<TUser> store) : base(store)
        {
        }
    }

    // The sync forms that the code calls. The stores here work synchronously, so waiting on them does not block a request.
    public static class UserManagerExtensions
    {
        public static TUser FindByName<TUser, TKey>(this UserManager<TUser, TKey> manager, string userName)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return manager.FindByNameAsync(userName).GetAwaiter().GetResult();
        }

        public static TUser Find<TUser, TKey>(this UserManager<TUser, TKey> manager, string userName, string password)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return manager.FindAsync(userName, password).GetAwaiter().GetResult();
        }

        public static IdentityResult Create<TUser, TKey>(this UserManager<TUser, TKey> manager, TUser user, string password)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return manager.CreateAsync(user, password).GetAwaiter().GetResult();
        }
    }

    public static class IdentityExtensions
    {
        // The id of the signed-in user (its NameIdentifier claim).
        public static string GetUserId(this IIdentity identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException(nameof(identity));
            }
            return (identity as ClaimsIdentity)?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
        }
    }
}
