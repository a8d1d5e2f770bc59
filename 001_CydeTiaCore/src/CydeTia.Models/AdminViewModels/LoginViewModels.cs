/*
 * Carries a user name and password pair as plain strings. Unlike Connection, it has no Required
 * attributes, so empty values pass DataAnnotations validation.
 */
using System.ComponentModel.DataAnnotations;

namespace CydeTia.Models.AdminViewModels
{
    public class LoginViewModel
    {
        
        private string userName;
        
        private string password;

        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
            }
        }

        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }
    }
}
