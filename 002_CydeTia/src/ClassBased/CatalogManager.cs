/*
 * Nested helper types for CatalogManager, each holding at most one captured value in a public
 * field and exposing one predicate or projection over it, for filtering or pairing layers,
 * columns, tables, connections, folders, services and fields. The caller sets the field first,
 * then passes the method on as a callback. CallSiteCache keeps dynamic call sites in shared static
 * fields; ColumnNameMatcher creates two of them on first use and reuses them afterwards. Every
 * class marked with LicenseProvider calls LicenseManager.Validate in its static constructor, so
 * the first use of that type fails if validation fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using App.Startup2;
using CydeTia.Models.AdminViewModels;
using Licensing2;
using Localization;
using Microsoft.CSharp.RuntimeBinder;

namespace Admin.Layers
{
    internal partial class CatalogManager
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Lowercases with the current culture, so "Roads" becomes "roads"; a null TableName
            /// throws NullReferenceException.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string GetLowerTableName(Layer l)
            {
                return l.TableName.ToLower();
            }

            /// <summary>
            /// Pairs a field with an integer, such as its position in a sequence, so the two can
            /// travel together through a query.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal IndexedPair<Field, int> CreateFieldIndexPair(Field Field, int I)
            {
                return new IndexedPair<Field, int>(Field, I);
            }
        }

        /// <summary>
        /// The call sites start out null and are created lazily by the code that uses them.
        /// Creation is not synchronized, so concurrent first calls can each build a site and the
        /// last assignment is kept. A site must be created before its Target is invoked.
        /// </summary>
        [LicenseProvider(typeof(LicenseKeyProvider))]
        private static class CallSiteCache
        {
            public static CallSite<Func<CallSite, object, object>> ReadDynamicSite;
            public static CallSite<Func<CallSite, object, object, object>> CallDynamicSite;
            public static CallSite<Func<CallSite, object, bool>> TestTruthSite;
            public static CallSite<Func<CallSite, object, object>> ReadMemberSite;
            public static CallSite<Func<CallSite, object, object>> ReadPropertySite;
            public static CallSite<Func<CallSite, object, string, object>> SetIndexSite;
            public static CallSite<Func<CallSite, object, bool>> TestBoolSite;
            public static CallSite<Func<CallSite, object, object>> ReadElementSite;
            public static CallSite<Func<CallSite, object, string>> ConvertStringSite;
            public static CallSite<Func<CallSite, object, object>> ReadOperandSite;
            public static CallSite<Func<CallSite, object, string>> ConvertToStringSite;
            public static CallSite<Func<CallSite, object, object>> ReadIterableSite;
            public static CallSite<Func<CallSite, object, string>> ConvertNameSite;
            public static CallSite<Func<CallSite, object, System.Collections.IEnumerable>> EnumerateSite;
            public static CallSite<Func<CallSite, object, object>> ReadTableSite;
            public static CallSite<Func<CallSite, object, string>> ConvertToStringCast;
            public static CallSite<Func<CallSite, object, object>> ReadAttributeSite;
            public static CallSite<Func<CallSite, Type, object, object>> ConstructSite;
            public static CallSite<Func<CallSite, object, string>> ConvertTextSite;

            [MethodImpl(MethodImplOptions.NoInlining)]
            static CallSiteCache()
            {
                // The static constructor runs once, before the first member access; if Validate
                // throws, the type cannot be initialized and every later use fails.
                LicenseManager.Validate(typeof(CatalogManager.CallSiteCache));
            }
        }

        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class ColumnNameMatcher
        {
            /// <summary>
            /// Its members are bound at run time, so it must be set before MatchesColumn runs, and
            /// a missing member surfaces only as a RuntimeBinderException during the match.
            /// </summary>
            public dynamic layerMetaData;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ColumnNameMatcher()
            {
                NoOpHelper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesColumn(NMG.Core.Domain.Column c)
            {
                string columnName = c.Name;
                if (CallSiteCache.ConvertToStringCast == null)
                {
                    // This is an explicit conversion to string, so a value that cannot be
                    // converted throws at run time rather than comparing unequal.
                    CallSiteCache.ConvertToStringCast = CallSite<Func<CallSite, object, string>>.Create(
                        Binder.Convert(CSharpBinderFlags.ConvertExplicit, typeof(string), typeof(CatalogManager)));
                }
                if (CallSiteCache.ReadTableSite == null)
                {
                    // The member name comes from a string resource, so the site reads whichever
                    // member that resource names on layerMetaData.
                    CallSiteCache.ReadTableSite = CallSite<Func<CallSite, object, object>>.Create(
                        Binder.GetMember(CSharpBinderFlags.None, StringResources.GetString2(62164), typeof(CatalogManager),
                            new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
                }
                // The member is read first and converted second; both sites are reused on every
                // later call.
                object memberValue = CallSiteCache.ReadTableSite.Target(CallSiteCache.ReadTableSite, layerMetaData);
                // The == comparison is ordinal and case-sensitive: a column "ID" does not match
                // the value "id". A null converted value matches only a null column name.
                return columnName == CallSiteCache.ConvertToStringCast.Target(CallSiteCache.ConvertToStringCast, memberValue);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static ColumnNameMatcher()
            {
                LicenseManager.Validate(typeof(CatalogManager.ColumnNameMatcher));
            }
        }

        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class ConnectionHolder
        {
            /// <summary>
            /// Must be set before MatchesTable is called, or the comparison throws
            /// NullReferenceException.
            /// </summary>
            public ConnectionInfo connectionInfo;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ConnectionHolder()
            {
                NoOpHelper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesTable(NMG.Core.Domain.Table t)
            {
                // Exact, case-sensitive name comparison.
                return t.Name == connectionInfo.TableName;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static ConnectionHolder()
            {
                LicenseManager.Validate(typeof(CatalogManager.ConnectionHolder));
            }
        }

        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class ConnectionMatcher
        {
            /// <summary>
            /// Must be set before MatchesConnection is used as a filter.
            /// </summary>
            public Service service;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ConnectionMatcher()
            {
                NoOpHelper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesConnection(Connection c)
            {
                return c.Id == service.ConnectionId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static ConnectionMatcher()
            {
                LicenseManager.Validate(typeof(CatalogManager.ConnectionMatcher));
            }
        }

        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class FolderDuplicateChecker
        {
            public Folder folder;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FolderDuplicateChecker()
            {
                NoOpHelper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsDuplicateFolder(Folder f)
            {
                // Names are compared case-insensitively, and the folder itself is excluded by Id.
                // With folder {Id 3, "Maps"}: {Id 5, "maps"} gives true, while {Id 3, "MAPS"}
                // gives false, so a folder can be renamed to a different case of its own name.
                return f.Name.ToLower() == folder.Name.ToLower() && f.Id != folder.Id;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static FolderDuplicateChecker()
            {
                LicenseManager.Validate(typeof(CatalogManager.FolderDuplicateChecker));
            }
        }

        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class ServiceDuplicateChecker
        {
            public Service service;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ServiceDuplicateChecker()
            {
                NoOpHelper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsDuplicateService(CydeTia.Configs.ServiceConfig s)
            {
                // A service counts as a duplicate only when the name matches case-insensitively,
                // it sits in the same folder and it has a different Id. The same name in another
                // folder is allowed.
                return s.Name.ToLower() == service.Name.ToLower() && s.FolderId == service.FolderId && s.Id != service.Id;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static ServiceDuplicateChecker()
            {
                LicenseManager.Validate(typeof(CatalogManager.ServiceDuplicateChecker));
            }
        }

        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class FieldFilter
        {
            public int timeFieldId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FieldFilter()
            {
                NoOpHelper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesTimeField(Field f)
            {
                // Selects the field whose Id equals timeFieldId.
                return f.Id == timeFieldId;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static FieldFilter()
            {
                LicenseManager.Validate(typeof(CatalogManager.FieldFilter));
            }
        }

        [LicenseProvider(typeof(LicenseKeyProvider))]
        private sealed class TableExclusionFilter
        {
            /// <summary>
            /// Contains is case-sensitive and the table name is lowercased before the lookup, so
            /// entries must be lowercase: an entry "Temp" never excludes a table named "temp" or
            /// "Temp".
            /// </summary>
            public List<string> needRemoveTables;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public TableExclusionFilter()
            {
                NoOpHelper.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsNotExcluded(TableInfo t)
            {
                // Returns true for tables to keep and false for those listed for removal.
                return !needRemoveTables.Contains(t.Name.ToLower());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            static TableExclusionFilter()
            {
                LicenseManager.Validate(typeof(CatalogManager.TableExclusionFilter));
            }
        }
    }
}
