/*
 * Gives each listed attribute value its own symbol and falls back to DefaultSymbolInfo for any
 * value not in UniqueSymbols.
 */
namespace CydeTia.Models
{
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Net.Mime;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class UniqueRenderInfo : RenderInfo
	{
		private List<UniqueSymbol> _UniqueSymbols;

		static UniqueRenderInfo()
		{
			LicenseManager.Validate(typeof(UniqueRenderInfo));
		}

		public List<UniqueSymbol> UniqueSymbols
		{
			get
			{
				return this._UniqueSymbols;
			}
			set
			{
				this._UniqueSymbols = value;
			}
		}

		public override List<LegendItem> GetLegend()
		{
			var legends = new List<LegendItem>();
			legends.Add(this.DefaultSymbolInfo.GetLegendItem("Features"));
			foreach (var symbol in this.UniqueSymbols)
			{
				// Legend entries follow list order, so a duplicated Value appears twice even
				// though only its first symbol is ever matched.
				legends.Add(symbol.SymbolInfo.GetLegendItem(symbol.Value.ToString()));
			}
			return legends;

		}

		public override string GetRenderFieldName()
		{
			return this.ColumnName;
		}

		public override SymbolInfo GetSymbolInfo(object itemValue)
		{
			foreach (var symbol in this.UniqueSymbols)
			{
				// Values are compared as strings, so an int 5 matches the string "5", and the
				// first match wins. A null item normally matches nothing and gets the default
				// symbol.
				if (symbol.Value.ToString() == itemValue?.ToString())
				{
					return symbol.SymbolInfo;
				}
			}
			return this.DefaultSymbolInfo;
		}
	}
}
