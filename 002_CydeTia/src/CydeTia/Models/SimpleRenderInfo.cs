/*
 * Draws every feature with the same DefaultSymbolInfo whatever its value. It therefore reads no
 * attribute column, returns null for the field name, and has a legend with only the "Features"
 * entry.
 */
namespace CydeTia.Models
{
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Net.Mime;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class SimpleRenderInfo : RenderInfo
	{
		static SimpleRenderInfo()
		{
			LicenseManager.Validate(typeof(SimpleRenderInfo));
		}

		public override List<LegendItem> GetLegend()
		{
			var legends = new List<LegendItem>();
			legends.Add(this.DefaultSymbolInfo.GetLegendItem("Features"));
			return legends;
		}

		public override string GetRenderFieldName()
		{
			return null;
		}

		public override SymbolInfo GetSymbolInfo(object itemValue)
		{
			return this.DefaultSymbolInfo;
		}
	}
}
