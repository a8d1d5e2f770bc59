/*
 * Data shapes for edit results, split into update, add and delete lists, and for token
 * authentication settings.
 */
using System.Collections.Generic;

namespace CydeTia.Models
{
    public class ApplyEditResponse
    {
        public List<SuccessModel> updateResults { get; set; }
        public List<SuccessModel> addResults { get; set; }
        public List<SuccessModel> deleteResults { get; set; }
    }

    /// <summary>
    /// The same three result lists, plus a numeric id.
    /// </summary>
    public class ApplyEditFeatureServerResponse : ApplyEditResponse
    {
        public int id { get; set; }
    }

    public class AuthInfo
    {
        public bool isTokenBasedSecurity { get; set; }
        public string tokenServicesUrl { get; set; }
        public int shortLivedTokenValidity { get; set; }
    }
}
