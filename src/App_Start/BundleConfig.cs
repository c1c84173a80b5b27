/*
 * Replaces the bundle collection's ignore list with a fixed set of file-name patterns, clearing it
 * first so only these apply.
 */
using System;
using System.Web.Optimization;

namespace Norvovex.Cms
{
    public class BundleConfig
    {
        public static void AddDefaultIgnorePatterns(IgnoreList ignoreList)
        {
            if (ignoreList == null)
            {
                throw new ArgumentNullException("ignoreList");
            }
            ignoreList.Ignore("*.intellisense.js");
            ignoreList.Ignore("*-vsdoc.js");
            // Debug scripts are dropped only with optimization on, minified stylesheets only with
            // it off.
            ignoreList.Ignore("*.debug.js", OptimizationMode.WhenEnabled);
            ignoreList.Ignore("*.min.css", OptimizationMode.WhenDisabled);
        }

        public static void RegisterBundles(BundleCollection bundles)
        {
            bundles.IgnoreList.Clear();
            AddDefaultIgnorePatterns(bundles.IgnoreList);
        }
    }
}
