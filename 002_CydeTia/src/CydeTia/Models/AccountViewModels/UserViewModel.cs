/*
 * Holds user form data for account screens: identity, credentials, role, a list of service ids and
 * an Azure AD flag. Validation is declared through attributes, and both UserName and Role are
 * marked Required.
 */
using CydeTia.Helpers;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CydeTia.Models.AccountViewModels
{
    public class UserViewModel
    {
        string id;
        string userName;
        string password;
        string role;
        List<int> services;
        bool isAzureAD;

        public string Id { get => id; set => id = value; }

        [Required]
        public string UserName { get => userName; set => userName = value; }

        /// <summary>
        /// RequiredIf is given the IsAzureAD property name and the value false, so the password
        /// rule is tied to that flag.
        /// </summary>
        [RequiredIf("IsAzureAD", false, ErrorMessage = "Password is required for non-azure user")]
        public string Password { get => password; set => password = value; }

        [Required]
        public string Role { get => role; set => role = value; }

        /// <summary>
        /// Stays null until assigned, since the constructor creates no list.
        /// </summary>
        public List<int> Services { get => services; set => services = value; }

        public bool IsAzureAD { get => isAzureAD; set => isAzureAD = value; }

        public UserViewModel()
        {
        }
    }
}
