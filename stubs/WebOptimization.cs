// Stand-in for System.Web.Optimization (Microsoft.AspNet.Web.Optimization, not served): bundles of scripts and style sheets.
// BundleModule serves a bundle at its virtual path as the included files that exist, in order, concatenated (no minification:
// WebGrease is not here); files matching the ignore list are left out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace System.Web.Optimization
{
    public class Bundle
    {
        private readonly List<string> _files = new List<string>();

        public Bundle(string virtualPath)
        {
            Path = virtualPath;
        }

        public string Path { get; }

        public virtual string ContentType => "text/plain";

        protected virtual string ConcatenationToken => Environment.NewLine;

        public IReadOnlyList<string> Files => _files;

        public virtual Bundle Include(params string[] virtualPaths)
        {
            _files.AddRange(virtualPaths);
            return this;
        }

        // The bundle's content: the included files that exist and are not ignored, joined.
        public virtual string BuildContent(HttpContextBase context, IgnoreList ignoreList)
        {
            var text = new StringBuilder();
            foreach (var file in _files.Where(f => !ignoreList.IsIgnored(f)))
            {
                var path = context.Server.MapPath(file);
                if (!File.Exists(path))
                {
                    continue;
                }
                if (text.Length > 0)
                {
                    text.Append(ConcatenationToken);
                }
                text.Append(File.ReadAllText(path));
            }
            return text.ToString();
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath) : base(virtualPath)
        {
        }

        public override string ContentType => "text/javascript";

        protected override string ConcatenationToken => ";" + Environment.NewLine;
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath) : base(virtualPath)
        {
        }

        public override string ContentType => "text/css";
    }

    // File name patterns (with * wildcards) left out of every bundle.
    public class IgnoreList
    {
        private readonly List<Regex> _patterns = new List<Regex>();

        public void Ignore(string pattern)
        {
            _patterns.Add(new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase));
        }

        public void Clear()
        {
            _patterns.Clear();
        }

        internal bool IsIgnored(string virtualPath)
        {
            var name = VirtualPathUtility.GetFileName(virtualPath) ?? virtualPath;
            return _patterns.Any(p => p.IsMatch(name));
        }
    }

    public class BundleCollection : IEnumerable<Bundle>
    {
        private readonly List<Bundle> _bundles = new List<Bundle>();

        public BundleCollection()
        {
            IgnoreList.Ignore("*.intellisense.js");
            IgnoreList.Ignore("*-vsdoc.js");
        }

        public IgnoreList IgnoreList { get; } = new IgnoreList();

        public void Add(Bundle bundle)
        {
            lock (_bundles)
            {
                _bundles.RemoveAll(b => string.Equals(b.Path, bundle.Path, StringComparison.OrdinalIgnoreCase));
                _bundles.Add(bundle);
            }
        }

        public Bundle GetBundleFor(string virtualPath)
        {
            lock (_bundles)
            {
                return _bundles.FirstOrDefault(b => string.Equals(b.Path, virtualPath, StringComparison.OrdinalIgnoreCase));
            }
        }

        public IEnumerator<Bundle> GetEnumerator()
        {
            lock (_bundles)
            {
                return _bundles.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();

        /// <summary>
        /// Setting this changes nothing in this stub: bundles are never minified. In
        /// System.Web.Optimization, turning it on makes bundles served minified.
        /// </summary>
        public static bool EnableOptimizations { get; set; }
    }

    // Web.config: <system.web><httpModules><add name="BundleModule" type="System.Web.Optimization.BundleModule, CydeTia.Stubs" />
    public class BundleModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.BeginRequest += (sender, e) => ServeBundle(new HttpContextWrapper(((HttpApplication)sender).Context));
        }

        // Answers a request for a bundle's path with the bundle's content.
        public static bool ServeBundle(HttpContextBase context)
        {
            var bundle = BundleTable.Bundles.GetBundleFor(context.Request.AppRelativeCurrentExecutionFilePath);
            if (bundle == null)
            {
                return false;
            }
            context.Response.ContentType = bundle.ContentType;
            context.Response.Write(bundle.BuildContent(context, BundleTable.Bundles.IgnoreList));
            context.ApplicationInstance.CompleteRequest();
            return true;
        }

        public void Dispose()
        {
        }
    }
}
