/*
 * Base for renderers that pick a drawing symbol for each feature's attribute value, name the
 * column they read, and build legend entries. In every subclass here, DefaultSymbolInfo is the
 * fallback symbol and the first legend entry, labelled "Features".
 */
namespace CydeTia.Models
{
	using System.ComponentModel;
	using System.Collections.Generic;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public abstract class RenderInfo
	{
		private string _ColumnName;
		private SymbolInfo _DefaultSymbolInfo;

		static RenderInfo()
		{
			LicenseManager.Validate(typeof(RenderInfo));
		}

		public string ColumnName
		{
			get
			{
				return this._ColumnName;
			}
			set
			{
				this._ColumnName = value;
			}
		}

		public SymbolInfo DefaultSymbolInfo
		{
			get
			{
				return this._DefaultSymbolInfo;
			}
			set
			{
				this._DefaultSymbolInfo = value;
			}
		}

		public abstract SymbolInfo GetSymbolInfo(object itemValue);
		public abstract string GetRenderFieldName();

		public abstract List<LegendItem> GetLegend();
	}
}
