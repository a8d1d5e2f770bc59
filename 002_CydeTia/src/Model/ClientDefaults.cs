/*
 * Builds the default IdentityServer3 client list: two enabled clients that both get reference
 * access tokens, both keep them for 604800 seconds (seven days), and both may request only one
 * scope, the one whose name ScopeDefaults also uses. The first client uses the client credentials
 * flow and the second uses the resource owner flow. Each call builds new Client objects, so a
 * caller can change them without affecting later calls.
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


namespace IdentityClients
{
    internal static class ClientDefaults
    {
        public static List<Client> GetClients()
        {

            return new List<Client>
                   {
                       new Client
                       {
                           // Names, ids and secrets come from the string resource table by numeric
                           // id. Each secret string is hashed by the SHA-256 extension before it
                           // is wrapped in a Secret, so the Secret holds the hash and not the raw
                           // text.
                           ClientName = Localization.StringResources.GetString2(0x1722),
                           ClientId = Localization.StringResources.GetString2(0x174C),
                           Enabled = true,
                           AccessTokenType = AccessTokenType.Reference,
                           Flow = Flows.ClientCredentials,
                           ClientSecrets = new List<Secret>
                           {
                           new Secret(Localization.StringResources.GetString2(0x175E).Sha256()),
                           },
                           AllowedScopes = new List<string>
                           {
                               Localization.StringResources.GetString2(0x17AA)
                           },
                           AccessTokenLifetime = 604800
                       },

                       new Client
                       {
                           ClientName = Localization.StringResources.GetString2(0x17B6),
                           ClientId = Localization.StringResources.GetString2(0x17FE),
                           Enabled = true,
                           AccessTokenType = AccessTokenType.Reference,
                           Flow = Flows.ResourceOwner,
                           ClientSecrets = new List<Secret>
                           {
                            new Secret(Localization.StringResources.GetString2(0x180E).Sha256())
                           },
                           AllowedScopes = new List<string>
                           {
                               Localization.StringResources.GetString2(0x17AA)
                           },
                           AccessTokenLifetime = 604800,
                       }
                   };
        }
    }

}
