/*
 * Declares an empty marker attribute that carries no data of its own.
 */
using System;

namespace Norvovex.Cms.Abstraction
{
    class DataSourceRequestAttribute : Attribute
    {
    }
}
