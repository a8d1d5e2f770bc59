/*
 * Maps a numeric attribute onto consecutive value ranges, each with its own symbol, and builds a
 * matching legend. Both methods walk ClassBreakSymbols in list order and take each range's lower
 * bound from the previous entry's MaxValue, starting at MinValue, so the list must be sorted by
 * ascending MaxValue.
 */
namespace CydeTia.Models
{
	using System.ComponentModel;
	using System.Collections.Generic;
	using System;
	using System.Net.Mime;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class ClassBreakRenderInfo : RenderInfo
	{
		private float _MinValue;
		private List<ClassBreakSymbol> _ClassBreakSymbols;

		static ClassBreakRenderInfo()
		{
			LicenseManager.Validate(typeof(ClassBreakRenderInfo));
		}

		public float MinValue
		{
			get
			{
				return this._MinValue;
			}
			set
			{
				this._MinValue = value;
			}
		}

		public List<ClassBreakSymbol> ClassBreakSymbols
		{
			get
			{
				return this._ClassBreakSymbols;
			}
			set
			{
				this._ClassBreakSymbols = value;
			}
		}

		public override List<LegendItem> GetLegend()
		{
			var legends = new List<LegendItem>();
			legends.Add(this.DefaultSymbolInfo.GetLegendItem("Features"));
			// Labels use two decimals with the current culture's separators, so MinValue 0 and
			// breaks 10 and 20 give "0.00 - 10.00" and "10.00 - 20.00".
			var oldValue = string.Format("{0:n2}", this.MinValue);
			foreach (var symbol in this.ClassBreakSymbols)
			{
				var newValue = string.Format("{0:n2}", symbol.MaxValue);
				legends.Add(symbol.SymbolInfo.GetLegendItem($"{oldValue} - {newValue}"));
				oldValue = newValue;
			}
			return legends;
		}

		public override string GetRenderFieldName()
		{
			return this.ColumnName;
		}

		public override SymbolInfo GetSymbolInfo(object itemValue)
		{
			var min = this.MinValue;
			// A null value converts to 0, and a value that cannot be read as a number throws.
			var value = Convert.ToSingle(itemValue);
			foreach (var symbol in this.ClassBreakSymbols)
			{
				// Both bounds are inclusive, so a shared boundary goes to the lower class: with
				// MinValue 0 and breaks 10 and 20, the value 10 gets the first symbol, 15 the
				// second, and -1 or 25 fall through to the default.
				if (value >= min && value <= symbol.MaxValue)
				{
					return symbol.SymbolInfo;
				}
				min = symbol.MaxValue;
			}
			return this.DefaultSymbolInfo;
		}
	}
}
