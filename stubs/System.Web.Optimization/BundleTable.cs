// Stand-in for System.Web.Optimization, which no package registry serves here: only the members this project
// calls, written from its callers (BundleConfig, Global's BundleTable.Bundles). It keeps the ignore patterns;
// nothing bundles files in this project.
using System.Collections.Generic;

namespace System.Web.Optimization
{
    public enum OptimizationMode
    {
        Always,
        WhenEnabled,
        WhenDisabled
    }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();
    }

    public class BundleCollection
    {
        public IgnoreList IgnoreList { get; } = new IgnoreList();
    }

    // file name patterns (with * wildcards) to leave out of bundles, each for an optimization mode
    public class IgnoreList
    {
        private readonly List<KeyValuePair<string, OptimizationMode>> _patterns = new List<KeyValuePair<string, OptimizationMode>>();

        public void Clear()
        {
            _patterns.Clear();
        }

        public void Ignore(string pattern)
        {
            Ignore(pattern, OptimizationMode.Always);
        }

        public void Ignore(string pattern, OptimizationMode mode)
        {
            _patterns.Add(new KeyValuePair<string, OptimizationMode>(pattern, mode));
        }
    }
}
