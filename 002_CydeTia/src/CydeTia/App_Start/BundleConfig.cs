/*
 * Registers the site's script and style bundles with ASP.NET's System.Web.Optimization, so a page
 * can reference one virtual path instead of many files. RegisterBundles adds a shared script
 * bundle, a main stylesheet bundle, a second stylesheet bundle and a CKEditor script bundle to the
 * collection it is given. It then sets the static BundleTable optimization switch and empties the
 * collection's ignore list. It keeps no state of its own.
 */
using System.Web;
using System.Web.Optimization;

namespace CydeTia.App_Start
{
    public class BundleConfig
    {
        // For more information on Bundling, visit http://go.microsoft.com/fwlink/?LinkId=301862
        public static void RegisterBundles(BundleCollection bundles)
        {
            // Files are joined in the order listed, so jQuery comes before plugins that need it,
            // such as bootstrap, chosen and jquery.hotkeys. Underscore likewise precedes backbone.
            bundles.Add(new ScriptBundle("~/bundles/jsShared").Include(
                        "~/Scripts/jquery-2.2.0.min.js",
                        "~/Scripts/underscore-min.js",
                        "~/Scripts/backbone-min.js",
                        "~/Scripts/actsasundo.js",
                        "~/Scripts/moment.js",
                        "~/Scripts/hopscotch.js",
                        "~/Scripts/accounting.js",
                        "~/Scripts/bootstrap.js",
                        "~/Scripts/bootstrap-datetimepicker.js",
                        "~/Scripts/bootstrap-select.js",
                        "~/Scripts/chosen.jquery.js",
                        "~/Scripts/jquery.hotkeys.js",
                        "~/Scripts/datatables.js",
                        "~/Scripts/autolinker.js",
                        "~/Scripts/markdown-it.js",
                        "~/Scripts/FileSaver.js",
                        "~/Scripts/jszip.js",
                        "~/Scripts/selectize.js",
                        "~/Scripts/bootstrap3-typeahead.js",
                        "~/Scripts/geobuf.js",
                        "~/Scripts/pbf.js",
                        "~/Scripts/leaflet.js",
                        "~/Scripts/leaflet.label.js",
                        "~/Scripts/clipboard.js",
                        "~/Scripts/dropzone.js",
                        "~/Scripts/proj4.js",
                        "~/Scripts/Autolinker.js",
                        "~/Scripts/leaflet-basemaps-selector.min.js",
                        "~/Scripts/papaparse.js",
                        "~/Scripts/medium-editor.js"
                        ));

            // Stylesheets are concatenated in this order, so for rules of equal specificity the
            // later files, such as Site.css, override the earlier ones.
            bundles.Add(new StyleBundle("~/Content/css").Include(
                      "~/Content/bootstrap.min.css",
                      "~/Content/hopscotch.css",
                      "~/Content/bootstrap-datetimepicker.css",
                      "~/Content/bootstrap-select.css",
                      "~/Content/chosen.css",
                      "~/Content/datatables.css",
                      "~/Content/leaflet-sidebar.css",
                      "~/Content/leaflet.label.css",
                      "~/Content/Site.css",
                      "~/Content/csvToTable.css",
                      "~/Content/typeahead.css",
                      "~/Content/leaflet.ie.css",
                      "~/Content/leaflet-basemaps-selector.min.css"                      
                      ));
            // Although its path ends in js, this is a style bundle. Site.css is listed after
            // medium-editor.css, so its rules take precedence over the editor's. It is also part
            // of ~/Content/css.
            bundles.Add(new StyleBundle("~/Content/js").Include(
                   "~/Content/medium-editor.css",
                   "~/Content/Site.css"));
            // CKEditor has a bundle of its own, so a page gets it only by referencing
            // ~/bundles/ckeditor.
            bundles.Add(new ScriptBundle("~/bundles/ckeditor").Include(
                       "~/ckeditor/ckeditor.js"));
            // Set EnableOptimizations to false for debugging. For more information,
            // visit http://go.microsoft.com/fwlink/?LinkId=301862
            BundleTable.EnableOptimizations = true;
            // Optimizations are forced on just above, so bundles are served minified as single
            // files even when debug compilation is on. Clearing the ignore list stops the
            // framework from skipping files by name pattern, so listed .min files such as
            // jquery-2.2.0.min.js and bootstrap.min.css are still bundled.
            bundles.IgnoreList.Clear();
        }
    }
}
