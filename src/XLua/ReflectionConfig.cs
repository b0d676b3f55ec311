/*
 * Supplies a list of types through the ReflectionUse property.
 */
using System;
using System.Collections.Generic;

namespace XLua
{
    public interface ReflectionConfig
    {
        List<Type> ReflectionUse { get; }
    }
}
