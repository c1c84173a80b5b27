/*
 * Route constraint that passes only when the parameter has a non-null value equal, ignoring case,
 * to one of the listed values.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Routing;

namespace Norvovex.Cms.Abstraction
{
    // inline route constraint {name:values(a|b|c)}
    public class ValuesConstraint : IRouteConstraint
    {
        private readonly string[] _values;

        public ValuesConstraint(string values)
        {
            // Split on '|' alone, so "a|b" allows a or b, and spaces stay part of a value.
            _values = values.Split('|');
        }

        public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
        {
            return values.TryGetValue(parameterName, out var value) && value != null && _values.Contains(value.ToString(), StringComparer.OrdinalIgnoreCase);
        }
    }
}
