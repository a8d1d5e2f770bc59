/*
 * Defines an XML-serializable map layer that carries descriptive metadata, server, format, style
 * and dimension lists, scale limits and an SRS. Besides that metadata, it holds a feature table
 * and render info that drive drawing. Render walks every feature row, picks a geometry handler and
 * a symbol for each row, and draws it with optional coordinate transforms built from the layer's
 * SpatialReference. SelectRules filters the rules of a FeatureTypeStyle against one feature row,
 * using comparison, range, like and null predicates, with an else-rule fallback. Many members pair
 * a value with a *Specified flag that setters and lazy getters raise, so callers can tell which
 * parts were ever touched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using CydeTia.ExportMaps.Runtime;
using CydeTia.Helpers;
using CydeTia.Models;
using BetweenComparison;
using EqualComparison;
using FeatureRecord = CydeTia.ExportMaps.Runtime.FeatureRow;
using FilterIdentifiers;
using GeometryCore;
using GeometryCore.Mapping;
using GreaterComparison;
using GreaterOrEqualComparison;
using LessComparison;
using LessOrEqualComparison;
using Localization;
using MapContext.Dimension;
using MapContext.Extension;
using MapContext.Resources;
using MapContextFormat;
using MapContextServers;
using OgcPropertyIsLikeFilters;
using OgcPropertyIsNotEqualToFilters;
using OgcPropertyIsNullFilters;
using OSGeo.OSR;
using Se.Styling;
using SldRules;
using StyleModel;

namespace MapContext
{
	/// <summary>
	/// The type is serialized under the element name Layer in the mapcontext namespace, while the
	/// scale-denominator elements further down use the SLD namespace instead.
	/// </summary>
	[global::System.Serializable]
	[global::System.Xml.Serialization.XmlType(TypeName = "Layer", Namespace = "http://tempuri.org/mapcontext")]
	[global::System.ComponentModel.LicenseProvider(typeof(global::Licensing2.LicenseKeyProvider))]
	internal class MapLayer : object
	{
		/// <summary>
		/// Integer spatial reference code used by Render as the key into Singleton.Lookup and
		/// compared against 4326 and wkid_102100 to decide which transforms are built; it defaults
		/// to 0 when never set.
		/// </summary>
		public int SpatialReference
		{
			get;
			set;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static MapLayer()
		{
			// LicenseManager.Validate runs once, before the type is first used, and throws a
			// LicenseException if no valid license is granted, so no MapLayer can be created
			// without one.
			global::System.ComponentModel.LicenseManager.Validate(typeof(MapLayer));
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal MapLayer()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal MapLayer(
			string name,
			string identifier,
			string description,
			string path,
			string tag)
		{
			// Name goes through its property, while the other four values go through the Set*
			// methods because they are backed by plain private fields with accessor pairs.
			this.Name = name;
			this.SetIdentifier(identifier);
			this.SetDescription(description);
			this.SetPath(path);
			this.SetTag(tag);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal MapLayer Clone()
		{
			// Only Title, Name, identifier, description, path and tag are copied; render info,
			// feature table, server, formats, styles, dimensions, scale limits, SRS and all
			// *Specified flags start unset on the clone.
			var result = new MapLayer
			{
				Title = this.Title,
				Name = this.Name
			};
			result.SetIdentifier(this.GetIdentifier());
			result.SetDescription(this.GetDescription());
			result.SetPath(this.GetPath());
			result.SetTag(this.GetTag());

			return result;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void Render(System.Drawing.Graphics graphics, MapRenderer renderContext)
		{
			// The row count is read once before the loop, so rows added to the feature table
			// during rendering are not drawn.
			var fcCount = this.GetFeatureTable().RowCount;
			CoordinateTransformation fromAndToTrans = null;
			// The first transform is built only when SpatialReference is not 4326 and stays null
			// otherwise; the handler receives it as-is, so it must accept a null transform.
			if (this.SpatialReference != 4326)
			{
				fromAndToTrans = SpatialReferenceHelper.BuildTrans(
					Singleton.Lookup[this.SpatialReference],
					StringTable.Get(3006));
			}

			CoordinateTransformation wmTrans = null;
			// The second transform is built in the same way, but is skipped when SpatialReference
			// already equals wkid_102100; both transforms start from the same Singleton.Lookup
			// entry.
			if (this.SpatialReference != CydeTia.GlobalConstant.wkid_102100)
			{
				wmTrans = SpatialReferenceHelper.BuildTrans(
					Singleton.Lookup[this.SpatialReference],
					StringTable.Get(5616));
			}

			for (var i = 0; i < fcCount; i++)
			{
				var row = this.GetFeatureTable().GetRow(i);
				// The handler is chosen per row from that row's geometry, so one layer can mix
				// geometry kinds, and the symbol comes from the layer's render info keyed by the
				// row's symbol key.
				var factory = GeometryTypeMapper.GetHandlerForGeometry(row.GetGeometry());
				var symbol = this.GetRenderInfo().GetSymbolInfo(row.GetSymbolKey());
				// Graphics is passed by ref, so a handler can replace the Graphics instance that
				// later rows are drawn with.
				factory.RenderGeometry(symbol, row.GetGeometry(), renderContext, ref graphics, fromAndToTrans, wmTrans);
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal int ParseOpacity(string item)
		{
			// Values above 1 are read as a 0–255 integer, and values up to 1 are read as a
			// fraction of 255 and truncated. Example: "0.5" gives 127 (127.5 cut down), "1" gives
			// 255 and "200" gives 200.
			if (double.Parse(item) > 1)
			{
				return int.Parse(item);
			}
			else
			{
				return (int)(double.Parse(item) * 255);
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal FeatureTypeStyle SelectRules(
			FeatureRecord row,
			FeatureTypeStyle rule)
		{
			// matchedSymbolizerCount holds the last Comparer result, passedFilter is reset for
			// each rule, and foundMatchedParam records whether any rule matched, which decides
			// whether the else rule is used.
			var matchedSymbolizerCount = 0;
			var passedFilter = false;
			var foundMatchedParam = false;
			Type type = null;
			object parsedLhs, parsedRhs;

			// A new FeatureTypeStyle is returned with only the matching rules, in their original
			// order; the input style is left unchanged.
			var result = new FeatureTypeStyle
			{
				Rules = new List<Rule>()
			};

			Rule tmpSymbolizer = null;
			foreach (var symbolizer in rule.Rules)
			{
				passedFilter = false;
				// The first rule flagged as an else rule is set aside and ends the loop, so no
				// rule after it in the list is evaluated.
				if (symbolizer.ElseFilterChanged)
				{
					tmpSymbolizer = symbolizer;
					break;
				}

				// Predicates are evaluated only when the rule's filter is flagged as changed and
				// has an expression; otherwise control goes to the else branch below.
				if (symbolizer.FilterChanged
					&& symbolizer.Filter.FilterExpressionSpecified)
				{
					switch (symbolizer.Filter.FilterType)
					{
						case FilterIdentifier.PropertyIsEqualTo:
							if (symbolizer.Filter.FilterExpression is EqualToPredicate pl)
							{
								// Each comparison case reads the column's DataType, turns the row
								// value into a trimmed string, and converts both it and the
								// literal to that type before Comparer.Default compares them. For
								// example, an Int32 column holding " 42 " against literal "42"
								// compares 42 with 42 and gives 0. Conversion errors are not
								// caught and propagate to the caller.
								type = row.Table.Columns[pl.PropertyName].DataType;
								parsedLhs = Convert.ChangeType(row[pl.PropertyName].ToString().Trim(), type);
								parsedRhs = Convert.ChangeType(pl.Literal.Value, type);
								matchedSymbolizerCount =
									Comparer.Default.Compare(parsedLhs, parsedRhs);
								passedFilter = matchedSymbolizerCount == 0;
							}

							break;
						case FilterIdentifier.PropertyIsGreaterThan:
							if (symbolizer.Filter.FilterExpression is GreaterThanPredicate pg)
							{
								type = row.Table.Columns[pg.PropertyName].DataType;
								parsedLhs = Convert.ChangeType(row[pg.PropertyName].ToString().Trim(), type);
								parsedRhs = Convert.ChangeType(pg.Literal.Value, type);
								matchedSymbolizerCount =
									Comparer.Default.Compare(parsedLhs, parsedRhs);
								// Comparer returns a positive value when the row value is larger,
								// so "greater than" passes only on a positive result; the
								// following cases use >= 0, < 0 and <= 0 in the same way.
								passedFilter = matchedSymbolizerCount > 0;
							}

							break;
						case FilterIdentifier.PropertyIsGreaterThanOrEqualTo:
							if (symbolizer.Filter.FilterExpression is GreaterOrEqualPredicate pf)
							{
								type = row.Table.Columns[pf.PropertyName].DataType;
								parsedLhs = Convert.ChangeType(row[pf.PropertyName].ToString().Trim(), type);
								parsedRhs = Convert.ChangeType(pf.Literal.Value, type);
								matchedSymbolizerCount =
									Comparer.Default.Compare(parsedLhs, parsedRhs);
								passedFilter = matchedSymbolizerCount >= 0;
							}

							break;
						case FilterIdentifier.PropertyIsLessThan:
							if (symbolizer.Filter.FilterExpression is LessThanPredicate pe)
							{
								type = row.Table.Columns[pe.PropertyName].DataType;
								parsedLhs = Convert.ChangeType(row[pe.PropertyName].ToString().Trim(), type);
								parsedRhs = Convert.ChangeType(pe.Literal.Value, type);
								matchedSymbolizerCount =
									Comparer.Default.Compare(parsedLhs, parsedRhs);
								passedFilter = matchedSymbolizerCount < 0;
							}

							break;
						case FilterIdentifier.PropertyIsLessThanOrEqualTo:
							if (symbolizer.Filter.FilterExpression is LessOrEqualPredicate pd)
							{
								type = row.Table.Columns[pd.PropertyName].DataType;
								parsedLhs = Convert.ChangeType(row[pd.PropertyName].ToString().Trim(), type);
								parsedRhs = Convert.ChangeType(pd.Literal.Value, type);
								matchedSymbolizerCount =
									Comparer.Default.Compare(parsedLhs, parsedRhs);
								passedFilter = matchedSymbolizerCount <= 0;
							}

							break;
						case FilterIdentifier.PropertyIsBetween:
							if (symbolizer.Filter.FilterExpression is BetweenPredicate pc)
							{
								type = row.Table.Columns[pc.PropertyName].DataType;
								parsedLhs = Convert.ChangeType(row[pc.PropertyName].ToString().Trim(), type);
								// The lower bound sets passedFilter and the upper bound is ANDed
								// into it, so with both bounds set a value must lie within them
								// inclusively. For example, value 5 with bounds 1 and 10 gives
								// Compare(5,1) > 0 and Compare(5,10) < 0, so the rule passes.
								if (pc.LowerBoundaryChanged)
								{
									parsedRhs = Convert.ChangeType(pc.LowerBoundary.Value, type);
									matchedSymbolizerCount = Comparer.Default.Compare(parsedLhs, parsedRhs);
									passedFilter = matchedSymbolizerCount >= 0;
								}

								if (pc.UpperBoundaryChanged)
								{
									parsedRhs = Convert.ChangeType(pc.UpperBoundary.Value, type);
									matchedSymbolizerCount =
										Comparer.Default.Compare(parsedLhs, parsedRhs);
									passedFilter &= matchedSymbolizerCount <= 0;
								}
							}

							break;
						case FilterIdentifier.PropertyIsLike:
							if (symbolizer.Filter.FilterExpression is PropertyIsLike pb)
							{
								type = row.Table.Columns[pb.PropertyName].DataType;
								// The like match is tried only on string columns; for any other
								// column type passedFilter stays false and the rule is not
								// selected.
								if (type == typeof(string))
								{
									var tmp = row[pb.PropertyName].ToString().Trim();
									var comparison = pb.Literal.Value;
									// The marker string from StringTable.Get(4996) is stripped
									// from every place in the literal to get the text to look for,
									// while its position at the start or end of the original
									// literal chooses the kind of match.
									var filterStr =
										comparison.Replace(StringTable.Get(4996), string.Empty);
									var isFilterMatch = false;
									// A marker at both ends gives a contains match, a marker only
									// at the start gives an ends-with match, and a marker only at
									// the end gives a starts-with match. A literal with neither
									// stays false.
									if (comparison.StartsWith(StringTable.Get(4996)) &&
										comparison.EndsWith(StringTable.Get(4996)))
									{
										isFilterMatch = tmp.Contains(filterStr);
									}
									else if (comparison.StartsWith(StringTable.Get(4996)))
									{
										isFilterMatch = tmp.EndsWith(filterStr);
									}
									else if (comparison.EndsWith(StringTable.Get(4996)))
									{
										isFilterMatch = tmp.StartsWith(filterStr); //starts with
									}

									passedFilter = isFilterMatch;
								}
							}

							break;
						case FilterIdentifier.PropertyIsNotEqualTo:
							if (symbolizer.Filter.FilterExpression is PropertyIsNotEqualTo ph)
							{
								type = row.Table.Columns[ph.PropertyName].DataType;
								parsedLhs = Convert.ChangeType(row[ph.PropertyName].ToString().Trim(), type);
								parsedRhs = Convert.ChangeType(ph.Literal.Value, type);
								matchedSymbolizerCount =
									Comparer.Default.Compare(parsedLhs, parsedRhs);
								// Both sides go through the same type conversion as the equality
								// case, and the rule passes on any non-zero comparison result.
								passedFilter = matchedSymbolizerCount != 0;
							}

							break;
						case FilterIdentifier.PropertyIsNull:
							if (symbolizer.Filter.FilterExpression is PropertyIsNull phd)
							{
								// Both a null reference and DBNull count as null, and no type
								// conversion is done, so this case works on any column type.
								passedFilter = row[phd.PropertyName] == null || Convert.IsDBNull(row[phd.PropertyName]);
							}

							break;
					}
				}
				else
				{
					// A rule without an active filter matches every row.
					if (!symbolizer.ElseFilterChanged)
					{
						passedFilter = true;
					}
				}

				// Every passing rule is added, so several rules can be returned for one row; the
				// caller receives all of them, not only the first.
				if (passedFilter)
				{
					foundMatchedParam = true;
					result.Rules.Add(symbolizer);
				}
			}

			//Add our ELSEFILTER if needed
			if (!foundMatchedParam && tmpSymbolizer != null)
			{
				// The set-aside else rule is added only when no rule before it matched, so it acts
				// as the fallback for rows that nothing else selected.
				foundMatchedParam = true;
				result.Rules.Add(tmpSymbolizer);
			}


			return result;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal string GetIdentifier()
		{
			return this.identifier;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetIdentifier(string value)
		{
			this.identifier = value;
		}
		private string identifier;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal string GetDescription()
		{
			return this.description;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetDescription(string value)
		{
			this.description = value;
		}
		private string description;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal string GetPath()
		{
			return this.path;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetPath(string value)
		{
			this.path = value;
		}
		private string path;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal string GetTag()
		{
			return this.tag;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetTag(string value)
		{
			this.tag = value;
		}
		private string tag;


		/// <summary>
		/// These flags are excluded from XML and record whether the matching member was ever
		/// assigned or lazily created; the setters and lazy getters below raise them and nothing in
		/// this class clears them.
		/// </summary>
		[XmlIgnore]
		internal bool AbstractSpecified;

		[XmlIgnore]
		internal bool MetadataSpecified;

		[XmlIgnore]
		internal bool DimensionsSpecified;

		[XmlIgnore]
		internal bool DataProviderSpecified;

		[XmlIgnore]
		internal bool FormatsSpecified;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		public CydeTia.Models.RenderInfo GetRenderInfo()
		{
			return renderInfo;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetRenderInfo(CydeTia.Models.RenderInfo value)
		{
			renderInfo = value;
		}
		/// <summary>
		/// Render info used by Render to look up a symbol for each row's symbol key, so it must be
		/// set before Render is called.
		/// </summary>
		private CydeTia.Models.RenderInfo renderInfo;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		public CydeTia.ExportMaps.Runtime.FeatureDataTable GetFeatureTable()
		{
			return featureTable;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetFeatureTable(CydeTia.ExportMaps.Runtime.FeatureDataTable value)
		{
			featureTable = value;
		}
		/// <summary>
		/// Feature rows that Render iterates, so it must be set before Render is called.
		/// </summary>
		private CydeTia.ExportMaps.Runtime.FeatureDataTable featureTable;


		/// <summary>
		/// Queryable and Hidden are stored as int XML attributes, with no check on range or
		/// meaning.
		/// </summary>
		[XmlAttribute(
			AttributeName = "queryable",
			DataType = "int")]
		internal int Queryable
		{
			get
			{
				return this.queryable;
			}
			set
			{
				this.queryable = value;
			}
		}
		private int queryable;

		[XmlAttribute(
			AttributeName = "hidden",
			DataType = "int")]
		internal int Hidden
		{
			get
			{
				return this.hidden;
			}
			set
			{
				this.hidden = value;
			}
		}
		private int hidden;

		[XmlElement(
			ElementName = "Name",
			IsNullable = false,
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified,
			DataType = "string",
			Namespace = "http://tempuri.org/mapcontext")]
		internal string Name
		{
			get
			{
				return this.m_Name;
			}
			set
			{
				this.m_Name = value;
			}
		}
		private string m_Name;

		[XmlElement(
			ElementName = "Title",
			IsNullable = false,
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified,
			DataType = "string",
			Namespace = "http://tempuri.org/mapcontext")]
		internal string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}
		private string title;

		[XmlElement(
			ElementName = "Abstract",
			IsNullable = false,
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified,
			DataType = "string",
			Namespace = "http://tempuri.org/mapcontext")]
		internal string AbstractText
		{
			get
			{
				return this.abstractText;
			}
			set
			{
				this.abstractText = value;
				// Assigning the abstract, even to null, marks it as specified.
				this.AbstractSpecified = true;
			}
		}
		private string abstractText;

		[XmlElement(
			Type = typeof(MapServer2),
			ElementName = "Server",
			IsNullable = false,
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified,
			Namespace = "http://tempuri.org/mapcontext")]
		internal MapServer2 Server
		{
			get
			{
				// The getter creates and stores an empty MapServer2 on first read, so Server never
				// returns null unless a caller reads it after assigning null, in which case it is
				// recreated.
				return this.server = this.server ?? new MapServer2();
			}
			set
			{
				this.server = value;
			}
		}
		private MapServer2 server;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal MapContextUrl GetMetadata()
		{
			// Merely reading the metadata creates an empty MapContextUrl and raises
			// MetadataSpecified, so a read-only check still marks the member as present.
			if (this.metadata == null)
			{
				this.metadata = new MapContextUrl();
				this.MetadataSpecified = true;
			}

			return this.metadata;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetMetadata(MapContextUrl value)
		{
			this.metadata = value;
			this.MetadataSpecified = true;
		}
		private MapContextUrl metadata;

		[XmlElement(
			Type = typeof(MapContextUrl),
			ElementName = "MetadataURL",
			IsNullable = false,
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified,
			Namespace = "http://tempuri.org/mapcontext")]
		internal MapContextUrl MetadataUrl
		{
			get
			{
				// MetadataUrl is backed by its own field and flag, separate from
				// GetMetadata/SetMetadata, so the two never share a value.
				if (this.metadataUrl == null)
				{
					this.metadataUrl = new MapContextUrl();
					this.MetadataUrlSpecified = true;
				}

				return this.metadataUrl;
			}
			set
			{
				this.metadataUrl = value;
				this.MetadataUrlSpecified = true;
			}
		}
		private MapContextUrl metadataUrl;
		[XmlIgnore()]
		internal bool MetadataUrlSpecified;

		[XmlElement(
			ElementName = "MinScaleDenominator",
			IsNullable = false,
			Form = System.Xml.Schema.XmlSchemaForm.Qualified,
			DataType = "double",
			Namespace = "http://www.opengis.net/sld")]
		internal double MinScaleDenominator
		{
			get
			{
				return this.minScaleDenominator;
			}
			set
			{
				this.minScaleDenominator = value;
				// The scale-denominator setters raise their flags, while the double fields
				// themselves default to 0 when never assigned.
				this.MinScaleSpecified = true;
			}
		}
		private double minScaleDenominator;
		[XmlIgnore()]
		internal bool MinScaleSpecified;

		[XmlElement(
			ElementName = "MaxScaleDenominator",
			IsNullable = false,
			Form = System.Xml.Schema.XmlSchemaForm.Qualified,
			DataType = "double",
			Namespace = "http://www.opengis.net/sld")]
		internal double MaxScaleDenominator
		{
			get
			{
				return this.maxScaleDenominator;
			}
			set
			{
				this.maxScaleDenominator = value;
				this.MaxScaleSpecified = true;
			}
		}
		private double maxScaleDenominator;
		[XmlIgnore()]
		internal bool MaxScaleSpecified;

		[XmlElement(
			ElementName = "SRS",
			IsNullable = false,
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified,
			Namespace = "http://tempuri.org/mapcontext")]
		internal string Srs
		{
			get
			{
				return this.srs;
			}
			set
			{
				this.srs = value;
				this.SrsSpecified = true;
			}
		}
		private string srs;
		[XmlIgnore()]
		internal bool SrsSpecified;

		[XmlArray(
			ElementName = "FormatList",
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[XmlArrayItem(
			ElementName = "Format",
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		internal List<MapFormat> Formats
		{
			get
			{
				if (this.formats == null)
				{
					this.formats = new List<MapFormat>();
					// As with the other lazy lists, the first read creates an empty list and
					// raises the flag, so adding items through the getter needs no setup, but an
					// untouched list reads as specified once it has been accessed.
					this.FormatsSpecified = true;
				}

				return this.formats;
			}
			set
			{
				this.formats = value;
				this.FormatsSpecified = true;
			}
		}
		private List<MapFormat> formats;

		[XmlArray(
			ElementName = "StyleList",
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[XmlArrayItem(
			ElementName = "Style",
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		internal List<Style2> Styles
		{
			get
			{
				if (this.styles == null)
				{
					this.styles = new List<Style2>();
					this.StylesSpecified = true;
				}

				return this.styles;
			}
			set
			{
				this.styles = value;
				this.StylesSpecified = true;
			}
		}
		private List<Style2> styles;
		[XmlIgnore()]
		internal bool StylesSpecified;

		[XmlArray(
			ElementName = "DimensionList",
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[XmlArrayItem(
			ElementName = "Dimension",
			Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		internal List<Dimension2> Dimensions
		{
			get
			{
				if (this.dimensions == null)
				{
					this.dimensions = new List<Dimension2>();
					this.DimensionsSpecified = true;
				}

				return this.dimensions;
			}
			set
			{
				this.dimensions = value;
				this.DimensionsSpecified = true;
			}
		}
		private List<Dimension2> dimensions;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal Extension2 GetDataProvider()
		{
			if (this.dataProvider == null)
			{
				// The data provider is created lazily on first read in the same way and raises
				// DataProviderSpecified; SetDataProvider raises the flag even when it is given
				// null.
				this.dataProvider = new Extension2();
				this.DataProviderSpecified = true;
			}

			return this.dataProvider;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetDataProvider(Extension2 value)
		{
			this.dataProvider = value;
			this.DataProviderSpecified = true;
		}
		private Extension2 dataProvider;
	}
}
