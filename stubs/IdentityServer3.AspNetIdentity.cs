// Stand-in for IdentityServer3.AspNetIdentity (not served): the user service of the token endpoint over an ASP.NET Identity
// user manager (resource-owner password check; the subject's claims: sub, name and the user's stored claims).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using IdentityServer3.Core.Models;
using IdentityServer3.Core.Services;
using Microsoft.AspNet.Identity;

namespace IdentityServer3.AspNetIdentity
{
    public class AspNetIdentityUserService<TUser, TKey> : IUserService
        where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        protected readonly UserManager<TUser, TKey> userManager;
        private readonly Func<string, TKey> parseSubject;

        public AspNetIdentityUserService(UserManager<TUser, TKey> userManager, Func<string, TKey> parseSubject = null)
        {
            this.userManager = userManager;
            this.parseSubject = parseSubject ?? (s => (TKey)Convert.ChangeType(s, typeof(TKey)));
        }

        public virtual async Task AuthenticateLocalAsync(LocalAuthenticationContext context)
        {
            var user = await userManager.FindByNameAsync(context.UserName);
            // This stub checks only the user name and password. The IdentityServer3.AspNetIdentity
            // service also honors ASP.NET Identity lockout, refusing locked-out users and counting
            // failed attempts.
            if (user != null && await userManager.CheckPasswordAsync(user, context.Password))
            {
                context.AuthenticateResult = new AuthenticateResult(user.Id.ToString(), user.UserName);
            }
        }

        public virtual async Task GetProfileDataAsync(ProfileDataRequestContext context)
        {
            var user = await userManager.FindByIdAsync(parseSubject(context.Subject.FindFirst("sub").Value));
            if (user == null)
            {
                throw new ArgumentException("Invalid subject identifier");
            }
            var claims = new List<Claim> { new Claim("sub", user.Id.ToString()), new Claim("name", user.UserName) };
            if (userManager.Store is IUserClaimStore<TUser, TKey> store)
            {
                claims.AddRange(await store.GetClaimsAsync(user));
            }
            var requested = context.RequestedClaimTypes?.ToList();
            context.IssuedClaims = requested == null ? claims : claims.Where(c => requested.Contains(c.Type)).ToList();
        }
    }
}
