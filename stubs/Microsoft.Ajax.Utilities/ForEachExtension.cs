// Stand-in for Microsoft.Ajax.Utilities (WebGrease), which no package registry serves here: only the member this
// project calls, written from its callers (KnowledgeBaseService: ForEach on an IEnumerable). On a List<T> the
// instance method List<T>.ForEach is chosen by the compiler, as it would be with the original.
using System;
using System.Collections.Generic;

namespace Microsoft.Ajax.Utilities
{
    public static class ForEachExtension
    {
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (var item in sequence)
                action(item);
        }
    }
}
