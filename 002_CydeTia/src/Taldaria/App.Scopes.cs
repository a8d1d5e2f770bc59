/*
 * Builds the IdentityServer3 scope list, which holds one scope whose name and two claim types are
 * looked up by numeric key in the string resources.
 */
using System.Runtime.CompilerServices;

namespace App.Scopes
{
	internal static class ScopeCatalog
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Collections.Generic.List<IdentityServer3.Core.Models.Scope> GetScopes()
		{
			// Each call returns a new list, so a caller can change it without affecting other
			// callers.
			return new System.Collections.Generic.List<IdentityServer3.Core.Models.Scope>
			{
				new IdentityServer3.Core.Models.Scope
				{
					Name = Localization.StringResources.GetString2(6058),
					Claims = new System.Collections.Generic.List<IdentityServer3.Core.Models.ScopeClaim>
					{
						new IdentityServer3.Core.Models.ScopeClaim(Localization.StringResources.GetString2(6234), true),
						new IdentityServer3.Core.Models.ScopeClaim(Localization.StringResources.GetString2(6272), true),
					},
				},
			};
		}
	}

}
