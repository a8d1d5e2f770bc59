/*
 * Returns a single IdentityServer3 scope, built anew on each call, whose name is the same resource
 * string both ClientDefaults clients list as their allowed scope. It carries two claims, each
 * created with the flag set to true, which IdentityServer3 treats as always including that claim
 * in the identity token.
 */
using IdentityServer3.Core.Models;
using System.Collections.Generic;
using NHibernate.Util;
using NHibernate.SqlCommand;
using NHibernate.SqlTypes;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using NHibernate;
using NHibernate.Transform;


namespace IdentityScopes
{
    internal static class ScopeDefaults
    {
        public static List<Scope> GetScopes()
        {
            return new List<Scope>
                   {
                       new Scope()
                       {
                           Name = Localization.StringResources.GetString2(0x17AA),
                           Claims = new List<ScopeClaim>
                           {
                               new ScopeClaim(Localization.StringResources.GetString2(0x185A), true),
                               new ScopeClaim(Localization.StringResources.GetString2(0x1880), true)
                           }
                       }
                   };
        }
    }

}
