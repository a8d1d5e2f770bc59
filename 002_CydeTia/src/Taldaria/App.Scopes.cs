using System.Runtime.CompilerServices;

namespace App.Scopes
{
	internal static class ScopeCatalog
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Collections.Generic.List<IdentityServer3.Core.Models.Scope> GetScopes()
		{
			return new System.Collections.Generic.List<IdentityServer3.Core.Models.Scope>
			{
				new IdentityServer3.Core.Models.Scope
				{
					Name = TNoGtrg6UY85g3p5Xba.sTXy2Mgw3Qqxxrp8TuZ.dKpZJNxyLy(5770),
					Claims = new System.Collections.Generic.List<IdentityServer3.Core.Models.ScopeClaim>
					{
						new IdentityServer3.Core.Models.ScopeClaim(TNoGtrg6UY85g3p5Xba.sTXy2Mgw3Qqxxrp8TuZ.dKpZJNxyLy(5946), true),
						new IdentityServer3.Core.Models.ScopeClaim(TNoGtrg6UY85g3p5Xba.sTXy2Mgw3Qqxxrp8TuZ.dKpZJNxyLy(5984), true),
					},
				},
			};
		}
	}

}
