/*
 * Supplies a list of types and, for each type, extra property names as string lists.
 */
using System;
using System.Collections.Generic;

namespace XLua
{
    public interface GCOptimizeConfig
    {
        List<Type> TypeList { get; }
        Dictionary<Type, List<string>> AdditionalProperties { get; }
    }
}
