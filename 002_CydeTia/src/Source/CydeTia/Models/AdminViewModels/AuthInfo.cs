/*
 * Carries the token-based security switch, token service URL and short-lived token validity.
 */
namespace CydeTia.Models
{
    public class AuthInfo
    {
        public bool isTokenBasedSecurity { get; set; }
        public string tokenServicesUrl { get; set; }
        public int shortLivedTokenValidity { get; set; }
    }
}
