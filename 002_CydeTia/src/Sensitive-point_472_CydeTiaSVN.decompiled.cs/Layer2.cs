/*
 * Holds one map-context layer's settings for XML serialization, draws the layer's features and
 * picks which style rules apply to a feature. Properties map to XML attributes and elements. Most
 * optional members are paired with a "Specified" flag, following the XmlSerializer naming pattern,
 * and their setters or lazy getters turn that flag on. Render walks the feature table and draws
 * each row with a symbol taken from the render info, so SetFeatureTable and SetRenderInfo must be
 * called before it. FilterRules tests a style's rules against one row's attribute values and
 * returns a new style holding only the rules that pass, with an else rule as the fallback. The
 * static constructor runs license validation when the type is first used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Xml.Serialization;
using CydeTia.ExportMaps.Runtime;
using CydeTia.Models;
using DimensionModel;
using ExtensionModel;
using FeatureStyles;
using Filters.Between;
using Filters.Equality;
using Filters.Greater;
using Filters.GreaterOrEqual;
using Filters.Less;
using Filters.LessOrEqual;
using GeometryConversion;
using GraphicsImplementation;
using Licensing2;
using MapContextFormats;
using MapContextModel;
using MapContextServer;
using MapRendering;
using Ogc.Filters.Like;
using Ogc.Filters.NotEqual;
using Ogc.Filters.Null;
using OpenGis.MapContext.Styles;
using SymbologyRules;
using noB6BnCEtaoKnACEU1x;

namespace MapContextLayers
{
	using MapContextFormat = MapContextFormats.MapContextFormat;
	[Serializable]
	[XmlType(TypeName = "Layer", Namespace = "http://tempuri.org/mapcontext")]
	[LicenseProvider(typeof(LicenseKeyProvider))]
	internal class Layer2
	{
		private string group;

		private string keywords;

		private string dataUrl;

		private string owner;

		/// <summary>
		/// Supplies the SymbolInfo that Render looks up for each row. If it is null, Render fails
		/// on the first row.
		/// </summary>
		private RenderInfo renderInfo;

		/// <summary>
		/// Source of the rows that Render draws. Render reads its row count once, before the loop.
		/// </summary>
		private FeatureDataTable featureTable;

		/// <summary>
		/// Written as an int XML attribute. No range is enforced here.
		/// </summary>
		private int queryable;

		private int hidden;

		private string m_Name;

		private string title;

		/// <summary>
		/// Set to true by the Abstract setter and never cleared by this class. Leaving it false
		/// keeps an unset abstract apart from one set to null.
		/// </summary>
		[XmlIgnore]
		internal bool AbstractSpecified;

		private string abstractText;

		private MapServer2 server;

		[XmlIgnore]
		internal bool DataLinkSpecified;

		private MapUrl dataLink;

		[XmlIgnore]
		internal bool MetadataUrlSpecified;

		private MapUrl metadataUrl;

		[XmlIgnore]
		internal bool MinScaleDenominatorSpecified;

		private double minScaleDenominator;

		[XmlIgnore]
		internal bool MaxScaleDenominatorSpecified;

		private double maxScaleDenominator;

		[XmlIgnore]
		internal bool SrsSpecified;

		private string srs;

		[XmlIgnore]
		internal bool FormatListSpecified;

		private List<MapContextFormat> formatList;

		[XmlIgnore]
		internal bool StyleListSpecified;

		private List<ContextStyle> styleList;

		[XmlIgnore]
		internal bool DimensionListSpecified;

		private List<Dimension2> dimensionList;

		[XmlIgnore]
		internal bool ExtensionSpecified;

		private Extension extension;

		[XmlAttribute(AttributeName = "queryable", DataType = "int")]
		internal int Queryable
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return queryable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				queryable = value;
			}
		}

		[XmlAttribute(AttributeName = "hidden", DataType = "int")]
		internal int Hidden
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return hidden;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				hidden = value;
			}
		}

		[XmlElement(ElementName = "Name", IsNullable = false, Form = XmlSchemaForm.Unqualified, DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_Name;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				m_Name = value;
			}
		}

		[XmlElement(ElementName = "Title", IsNullable = false, Form = XmlSchemaForm.Unqualified, DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string Title
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return title;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				title = value;
			}
		}

		[XmlElement(ElementName = "Abstract", IsNullable = false, Form = XmlSchemaForm.Unqualified, DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string Abstract
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return abstractText;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				abstractText = value;
				AbstractSpecified = true;
			}
		}

		[XmlElement(Type = typeof(MapServer2), ElementName = "Server", IsNullable = false, Form = XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal MapServer2 Server
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Lazily creates and stores a MapServer2, so this getter never returns null. It
				// has no Specified flag, so reading it marks nothing.
				return server = server ?? new MapServer2();
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				server = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal MapUrl GetDataLink()
		{
			// Even a plain read creates an empty MapUrl and sets DataLinkSpecified. After that,
			// the link counts as present though nothing was filled in.
			if (dataLink == null)
			{
				dataLink = new MapUrl();
				DataLinkSpecified = true;
			}
			return dataLink;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetDataLink(MapUrl value)
		{
			// The flag is set even when value is null.
			dataLink = value;
			DataLinkSpecified = true;
		}

		[XmlElement(Type = typeof(MapUrl), ElementName = "MetadataURL", IsNullable = false, Form = XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal MapUrl MetadataUrl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// As with the data link, reading this creates an empty MapUrl and marks it
				// specified.
				if (metadataUrl == null)
				{
					metadataUrl = new MapUrl();
					MetadataUrlSpecified = true;
				}
				return metadataUrl;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				metadataUrl = value;
				MetadataUrlSpecified = true;
			}
		}

		/// <summary>
		/// Unlike the other elements, this one is qualified and in the SLD namespace. It defaults
		/// to 0 until set, and the flag is what tells "unset" apart from an explicit 0.
		/// </summary>
		[XmlElement(ElementName = "MinScaleDenominator", IsNullable = false, Form = XmlSchemaForm.Qualified, DataType = "double", Namespace = "http://www.opengis.net/sld")]
		internal double MinScaleDenominator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return minScaleDenominator;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				minScaleDenominator = value;
				MinScaleDenominatorSpecified = true;
			}
		}

		/// <summary>
		/// Same rules as MinScaleDenominator. No check ties the two values together, so max may be
		/// set below min.
		/// </summary>
		[XmlElement(ElementName = "MaxScaleDenominator", IsNullable = false, Form = XmlSchemaForm.Qualified, DataType = "double", Namespace = "http://www.opengis.net/sld")]
		internal double MaxScaleDenominator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return maxScaleDenominator;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				maxScaleDenominator = value;
				MaxScaleDenominatorSpecified = true;
			}
		}

		[XmlElement(ElementName = "SRS", IsNullable = false, Form = XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal string SRS
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return srs;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				srs = value;
				SrsSpecified = true;
			}
		}

		[XmlArray(ElementName = "FormatList", Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem(ElementName = "Format", Form = XmlSchemaForm.Unqualified)]
		internal List<MapContextFormat> FormatList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Storing the new list lets callers add formats through the getter and keep them.
				// Because the flag is set on first read, even an empty list counts as specified.
				if (formatList == null)
				{
					formatList = new List<MapContextFormat>();
					FormatListSpecified = true;
				}
				return formatList;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				formatList = value;
				FormatListSpecified = true;
			}
		}

		[XmlArrayItem(ElementName = "Style", Form = XmlSchemaForm.Unqualified)]
		[XmlArray(ElementName = "StyleList", Form = XmlSchemaForm.Unqualified)]
		internal List<ContextStyle> StyleList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Same lazy creation and flagging as FormatList.
				if (styleList == null)
				{
					styleList = new List<ContextStyle>();
					StyleListSpecified = true;
				}
				return styleList;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				styleList = value;
				StyleListSpecified = true;
			}
		}

		[XmlArray(ElementName = "DimensionList", Form = XmlSchemaForm.Unqualified)]
		[XmlArrayItem(ElementName = "Dimension", Form = XmlSchemaForm.Unqualified)]
		internal List<Dimension2> DimensionList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Same lazy creation and flagging as FormatList.
				if (dimensionList == null)
				{
					dimensionList = new List<Dimension2>();
					DimensionListSpecified = true;
				}
				return dimensionList;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				dimensionList = value;
				DimensionListSpecified = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal Extension GetExtraInfo()
		{
			// Same lazy creation and flagging as GetDataLink.
			if (extension == null)
			{
				extension = new Extension();
				ExtensionSpecified = true;
			}
			return extension;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetExtraInfo(Extension value)
		{
			extension = value;
			ExtensionSpecified = true;
		}

		/// <summary>
		/// Leaves every field at its default and every Specified flag false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Layer2()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal string GetGroup()
		{
			return group;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetGroup(string value)
		{
			group = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal string GetKeywords()
		{
			return keywords;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetKeywords(string value)
		{
			keywords = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal string GetDataUrl()
		{
			return dataUrl;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetDataUrl(string value)
		{
			dataUrl = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal string GetOwner()
		{
			return owner;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetOwner(string value)
		{
			owner = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public RenderInfo GetRenderInfo()
		{
			return renderInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetRenderInfo(RenderInfo value)
		{
			renderInfo = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public FeatureDataTable GetFeatureTable()
		{
			return featureTable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetFeatureTable(FeatureDataTable value)
		{
			featureTable = value;
		}

		/// <summary>
		/// Name goes through its property; the other four values go through setters that touch no
		/// Specified flag. Null arguments are stored as given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Layer2(string name, string group, string keywords, string dataUrl, string owner)
		{
			Name = name;
			SetGroup(group);
			SetKeywords(keywords);
			SetDataUrl(dataUrl);
			SetOwner(owner);
		}

		/// <summary>
		/// Copies only Title, Name, group, keywords, data URL and owner; strings are immutable, so
		/// sharing them is harmless. Server, URLs, scales, SRS, lists, queryable, hidden, render
		/// info and feature table are not carried over. Because Title is assigned through its
		/// property, the clone has no Specified flags set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Layer2 Clone()
		{
			Layer2 clone = new Layer2
			{
				Title = Title,
				Name = Name
			};
			clone.SetGroup(GetGroup());
			clone.SetKeywords(GetKeywords());
			clone.SetDataUrl(GetDataUrl());
			clone.SetOwner(GetOwner());
			return clone;
		}

		/// <summary>
		/// The row count is read once; rows are fetched by index from 0 to count minus 1. graphics
		/// is passed by ref, so if a writer replaces it, the replacement is used for the rows that
		/// follow.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Render(IGraphics graphics, MapRenderer renderer)
		{
			int rowCount = GetFeatureTable().RowCount;
			for (int i = 0; i < rowCount; i++)
			{
				FeatureRow row = GetFeatureTable().GetRow(i);
				// The writer is chosen per row, so one table can hold mixed geometry types.
				GeometryWriter writer = GeometryTypeHelper.GetConverterForNtsGeometry(row.GetGeometry());
				// The symbol comes from the row's own key, so rows in one layer can be drawn
				// differently.
				SymbolInfo si = GetRenderInfo().GetSymbolInfo(row.GetSymbolKey());
				writer.DrawFill(si, row.GetGeometry(), renderer, ref graphics);
			}
		}

		/// <summary>
		/// Maps an opacity string to an alpha value between 0 and 255. Text above 1.0 is taken to
		/// be already on the 0–255 scale and is read with int.Parse, so it must be a whole number.
		/// Otherwise the value is scaled and truncated: "0.5" gives 0.5 × 255 = 127.5, which
		/// becomes 127, and "1" gives 255. Both parses use the current culture, and negative input
		/// is not clamped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int ParseAlpha(string text)
		{
			if (double.Parse(text) > 1.0)
			{
				return int.Parse(text);
			}
			return (int)(double.Parse(text) * 255.0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal FeatureTypeStyle FilterRules(FeatureRow row, FeatureTypeStyle featureTypeStyle)
		{
			// comparison and columnType are reused by every case. Each case assigns them before
			// reading them.
			int comparison = 0;
			bool matches = false;
			bool anyMatched = false;
			Type columnType = null;
			object rowValue,
			       literalValue;
			FeatureTypeStyle result = new FeatureTypeStyle();
			result.Rules = new List<Rule>();
			Rule elseRule = null;
			// Rules are taken in order. The first rule with an else filter is kept as the fallback
			// and ends the loop, so rules listed after it are never checked.
			foreach (Rule item in featureTypeStyle.Rules)
			{
				matches = false;
				if (item.ElseFilterSpecified)
				{
					elseRule = item;
					break;
				}
				// A rule that has no filter, or a filter with no expression, matches every row.
				// Such rules are added without being compared.
				if (!item.FilterSpecified || !item.Filter.FilterExpressionSpecified)
				{
					if (!item.ElseFilterSpecified)
					{
						matches = true;
					}
					if (matches)
					{
						anyMatched = true;
						result.Rules.Add(item);
					}
					continue;
				}
				// A filter type not handled below, or an expression whose runtime type does not
				// match its case, leaves matches false.
				switch (item.Filter.FilterType)
				{
				case ResourceId.equalTo:
				{
					PropertyIsEqualTo equalTo = item.Filter.FilterExpression as PropertyIsEqualTo;
					if (equalTo != null)
					{
						// The column's type drives both conversions, so Comparer compares values
						// of the same type. For example, on an Int32 column a cell " 42 " is
						// trimmed to "42" and converted to 42, and the literal "40" becomes 40.
						// Compare then returns a positive number, so greater-than matches. Text
						// that cannot be converted makes Convert.ChangeType throw.
						columnType = row.Table.Columns[equalTo.PropertyName].DataType;
						rowValue = Convert.ChangeType(row[equalTo.PropertyName].ToString().Trim(), columnType);
						literalValue = Convert.ChangeType(equalTo.Literal.Value, columnType);
						comparison = Comparer.Default.Compare(rowValue, literalValue);
						matches = comparison == 0;
					}
					break;
				}
				case ResourceId.great:
				{
					PropertyIsGreaterThan greaterThan = item.Filter.FilterExpression as PropertyIsGreaterThan;
					if (greaterThan != null)
					{
						columnType = row.Table.Columns[greaterThan.PropertyName].DataType;
						rowValue = Convert.ChangeType(row[greaterThan.PropertyName].ToString().Trim(), columnType);
						literalValue = Convert.ChangeType(greaterThan.Literal.Value, columnType);
						comparison = Comparer.Default.Compare(rowValue, literalValue);
						matches = comparison > 0;
					}
					break;
				}
				case ResourceId.greatEqual:
				{
					PropertyIsGreaterThanOrEqualTo greaterOrEqual = item.Filter.FilterExpression as PropertyIsGreaterThanOrEqualTo;
					if (greaterOrEqual != null)
					{
						columnType = row.Table.Columns[greaterOrEqual.PropertyName].DataType;
						rowValue = Convert.ChangeType(row[greaterOrEqual.PropertyName].ToString().Trim(), columnType);
						literalValue = Convert.ChangeType(greaterOrEqual.Literal.Value, columnType);
						comparison = Comparer.Default.Compare(rowValue, literalValue);
						matches = comparison >= 0;
					}
					break;
				}
				case ResourceId.less:
				{
					PropertyIsLessThan lessThan = item.Filter.FilterExpression as PropertyIsLessThan;
					if (lessThan != null)
					{
						columnType = row.Table.Columns[lessThan.PropertyName].DataType;
						rowValue = Convert.ChangeType(row[lessThan.PropertyName].ToString().Trim(), columnType);
						literalValue = Convert.ChangeType(lessThan.Literal.Value, columnType);
						comparison = Comparer.Default.Compare(rowValue, literalValue);
						matches = comparison < 0;
					}
					break;
				}
				case ResourceId.lessEqual:
				{
					PropertyIsLessThanOrEqualTo lessOrEqual = item.Filter.FilterExpression as PropertyIsLessThanOrEqualTo;
					if (lessOrEqual != null)
					{
						columnType = row.Table.Columns[lessOrEqual.PropertyName].DataType;
						rowValue = Convert.ChangeType(row[lessOrEqual.PropertyName].ToString().Trim(), columnType);
						literalValue = Convert.ChangeType(lessOrEqual.Literal.Value, columnType);
						comparison = Comparer.Default.Compare(rowValue, literalValue);
						matches = comparison <= 0;
					}
					break;
				}
				case ResourceId.between:
				{
					PropertyIsBetween between = item.Filter.FilterExpression as PropertyIsBetween;
					if (between == null)
					{
						break;
					}
					columnType = row.Table.Columns[between.PropertyName].DataType;
					rowValue = Convert.ChangeType(row[between.PropertyName].ToString().Trim(), columnType);
					// The lower bound is checked first and is inclusive. Example: with bounds 10
					// and 20, the value 15 passes both checks.
					if (between.LowerBoundarySpecified)
					{
						literalValue = Convert.ChangeType(between.LowerBoundary.Value, columnType);
						comparison = Comparer.Default.Compare(rowValue, literalValue);
						matches = comparison >= 0;
					}
					// If no upper bound is given, the lower-bound result stands alone.
					if (!between.UpperBoundarySpecified)
					{
						break;
					}
					object upper = Convert.ChangeType(between.UpperBoundary.Value, columnType);
					comparison = Comparer.Default.Compare(rowValue, upper);
					// The upper bound only narrows an earlier lower-bound match. With only an
					// upper bound, matches starts false and stays false; with neither bound, the
					// rule never matches.
					matches = matches && comparison <= 0;
					break;
				}
				case ResourceId.includes:
				{
					PropertyIsLikeFilter like = item.Filter.FilterExpression as PropertyIsLikeFilter;
					if (like != null)
					{
						columnType = row.Table.Columns[like.PropertyName].DataType;
						// Only string columns can match this filter. For other column types,
						// matches stays false.
						if (columnType == typeof(string))
						{
							string cellText = row[like.PropertyName].ToString().Trim();
							string pattern = like.Literal.Value;
							// Every quote mark is removed, including any inside the pattern. Quote
							// marks at the ends work as wildcard markers.
							string searchText = pattern.Replace("'", string.Empty);
							bool isLike = false;
							// Quotes at both ends mean "contains": "'abc'" matches "xabcx". A
							// leading quote alone means "ends with", and a trailing quote alone
							// means "starts with". A pattern with no quote at either end leaves
							// isLike false.
							if (pattern.StartsWith("'") && pattern.EndsWith("'"))
							{
								isLike = cellText.Contains(searchText);
							}
							else if (pattern.StartsWith("'"))
							{
								isLike = cellText.EndsWith(searchText);
							}
							else if (pattern.EndsWith("'"))
							{
								isLike = cellText.StartsWith(searchText);
							}
							matches = isLike;
						}
					}
					break;
				}
				case ResourceId.notEqual:
				{
					PropertyIsNotEqualToFilter notEqual = item.Filter.FilterExpression as PropertyIsNotEqualToFilter;
					if (notEqual != null)
					{
						columnType = row.Table.Columns[notEqual.PropertyName].DataType;
						rowValue = Convert.ChangeType(row[notEqual.PropertyName].ToString().Trim(), columnType);
						literalValue = Convert.ChangeType(notEqual.Literal.Value, columnType);
						comparison = Comparer.Default.Compare(rowValue, literalValue);
						matches = comparison != 0;
					}
					break;
				}
				case ResourceId.isNull:
				{
					PropertyIsNullFilter isNull = item.Filter.FilterExpression as PropertyIsNullFilter;
					if (isNull != null)
					{
						// Tests the cell exactly as the row indexer returns it, with no trimming
						// or type conversion.
						matches = row[isNull.PropertyName] == null;
					}
					break;
				}
				}
				// Every rule that matches is added, in its original order, so a row can collect
				// several rules.
				if (matches)
				{
					anyMatched = true;
					result.Rules.Add(item);
				}
			}
			// The else rule is used only when no other rule matched.
			if (!anyMatched && elseRule != null)
			{
				anyMatched = true;
				result.Rules.Add(elseRule);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Layer2()
		{
			// Runs once, before the first use of the type. If validation throws, the type fails to
			// initialize and cannot be used.
			LicenseManager.Validate(typeof(Layer2));
		}
	}
}
