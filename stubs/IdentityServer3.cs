// Stand-in for IdentityServer3.Core.Models (not served): the client and scope configuration objects and the Sha256()
// string extension that hashes a client secret (base64 of the SHA-256 of its UTF-8 bytes).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace IdentityServer3.Core.Models
{
    public enum Flows
    {
        AuthorizationCode,
        Implicit,
        Hybrid,
        ClientCredentials,
        ResourceOwner,
        Custom,
        AuthorizationCodeWithProofKey,
        HybridWithProofKey
    }

    public enum AccessTokenType
    {
        Jwt,
        Reference
    }

    public class Secret
    {
        public Secret(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public string Type { get; set; } = "SharedSecret";
    }

    public class Client
    {
        public bool Enabled { get; set; } = true;

        public string ClientId { get; set; }

        public string ClientName { get; set; }

        public List<Secret> ClientSecrets { get; set; } = new List<Secret>();

        public Flows Flow { get; set; } = Flows.Implicit;

        public List<string> AllowedScopes { get; set; } = new List<string>();

        public AccessTokenType AccessTokenType { get; set; } = AccessTokenType.Jwt;

        public int AccessTokenLifetime { get; set; } = 3600;
    }

    public class ScopeClaim
    {
        public ScopeClaim(string name, bool alwaysInclude = false)
        {
            Name = name;
            AlwaysIncludeInIdToken = alwaysInclude;
        }

        public string Name { get; set; }

        public bool AlwaysIncludeInIdToken { get; set; }
    }

    public class Scope
    {
        public bool Enabled { get; set; } = true;

        public string Name { get; set; }

        public List<ScopeClaim> Claims { get; set; } = new List<ScopeClaim>();
    }

    public static class HashExtensions
    {
        public static string Sha256(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(input)));
            }
        }
    }
}
