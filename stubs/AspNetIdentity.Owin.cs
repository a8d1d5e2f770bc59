// Stand-in for Microsoft.AspNet.Identity.Owin (not served): SignInManager (password check, then the user's claims identity
// is signed in through the OWIN authentication manager, i.e. the sign-in cookie), IdentityFactoryOptions, the per-request
// objects of the OWIN context (Get<T>(), GetUserManager<T>(), and CreatePerOwinContext for the start-up).
using System;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Security;

namespace Microsoft.AspNet.Identity.Owin
{
    public enum SignInStatus
    {
        Success,
        LockedOut,
        RequiresVerification,
        Failure
    }

    /// <summary>
    /// Empty in this stub; Identity's IdentityFactoryOptions carries a Provider and a
    /// DataProtectionProvider, and its CreatePerOwinContext fills the data protection provider from
    /// the app.
    /// </summary>
    public class IdentityFactoryOptions<T> where T : IDisposable
    {
    }

    public class SignInManager<TUser, TKey> : IDisposable where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        public SignInManager(UserManager<TUser, TKey> userManager, IAuthenticationManager authenticationManager)
        {
            UserManager = userManager ?? throw new ArgumentNullException(nameof(userManager));
            AuthenticationManager = authenticationManager ?? throw new ArgumentNullException(nameof(authenticationManager));
        }

        public string AuthenticationType { get; set; } = DefaultAuthenticationTypes.ApplicationCookie;

        public UserManager<TUser, TKey> UserManager { get; set; }

        public IAuthenticationManager AuthenticationManager { get; set; }

        public virtual Task<System.Security.Claims.ClaimsIdentity> CreateUserIdentityAsync(TUser user)
        {
            return UserManager.CreateIdentityAsync(user, AuthenticationType);
        }

        /// <summary>
        /// rememberBrowser is ignored here; Identity's SignInAsync also signs in a two-factor
        /// remember-browser identity when it is true.
        /// </summary>
        public virtual async Task SignInAsync(TUser user, bool isPersistent, bool rememberBrowser)
        {
            var identity = await CreateUserIdentityAsync(user);
            AuthenticationManager.SignOut(DefaultAuthenticationTypes.ExternalCookie, DefaultAuthenticationTypes.TwoFactorCookie);
            AuthenticationManager.SignIn(new AuthenticationProperties { IsPersistent = isPersistent }, identity);
        }

        /// <summary>
        /// shouldLockout is ignored and only Success or Failure come back here; Identity's version
        /// returns LockedOut for a locked user and RequiresVerification when two-factor sign-in is
        /// due, and counts failed passwords toward lockout when shouldLockout is true.
        /// </summary>
        public virtual async Task<SignInStatus> PasswordSignInAsync(string userName, string password, bool isPersistent, bool shouldLockout)
        {
            var user = await UserManager.FindByNameAsync(userName);
            if (user == null || !await UserManager.CheckPasswordAsync(user, password))
            {
                return SignInStatus.Failure;
            }
            await SignInAsync(user, isPersistent, false);
            return SignInStatus.Success;
        }

        public void Dispose()
        {
        }
    }

    public static class SignInManagerExtensions
    {
        public static void SignIn<TUser, TKey>(this SignInManager<TUser, TKey> manager, TUser user, bool isPersistent, bool rememberBrowser)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            manager.SignInAsync(user, isPersistent, rememberBrowser).GetAwaiter().GetResult();
        }

        public static SignInStatus PasswordSignIn<TUser, TKey>(this SignInManager<TUser, TKey> manager, string userName, string password,
            bool isPersistent, bool shouldLockout)
            where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
        {
            return manager.PasswordSignInAsync(userName, password, isPersistent, shouldLockout).GetAwaiter().GetResult();
        }
    }

    public static class OwinContextExtensions
    {
        internal static string GetKey(Type t) => "AspNet.Identity.Owin:" + t.AssemblyQualifiedName;

        // The request's object of type T, made on first use by what the start-up registered with CreatePerOwinContext.
        public static T Get<T>(this IOwinContext context)
        {
            return context.Get<T>(GetKey(typeof(T)));
        }

        public static IOwinContext Set<T>(this IOwinContext context, T value)
        {
            return context.Set(GetKey(typeof(T)), value);
        }

        public static TManager GetUserManager<TManager>(this IOwinContext context)
        {
            return context.Get<TManager>(GetKey(typeof(TManager)));
        }
    }
}

namespace Owin
{
    public static class AppBuilderExtensions
    {
        // One T per request, made when the request first asks for it and disposed at the end of the request.
        public static IAppBuilder CreatePerOwinContext<T>(this IAppBuilder app, Func<T> createCallback) where T : class, IDisposable
        {
            return app.CreatePerOwinContext<T>((options, context) => createCallback());
        }

        public static IAppBuilder CreatePerOwinContext<T>(this IAppBuilder app, Func<IdentityFactoryOptions<T>, IOwinContext, T> createCallback)
            where T : class, IDisposable
        {
            ((OwinApp)app).PerContextFactories[OwinContextExtensions.GetKey(typeof(T))] =
                context => createCallback(new IdentityFactoryOptions<T>(), context);
            return app;
        }
    }
}
