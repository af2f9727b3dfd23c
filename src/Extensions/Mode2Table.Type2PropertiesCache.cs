/*
 * Caches reflected property arrays per pair of type and isDeclaredOnly flag, so each pair is
 * reflected once.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SolreTor.PublicCommons.Extensions
{
    internal class Type2PropertiesCache : Dictionary<(Type, bool), PropertyInfo[]>
    {
        public PropertyInfo[] this[Type type, bool isDeclaredOnly]
        {
            get
            {
                if (type == null) return null;
                // A null type or an unseen pair reads as null; the setter adds a new pair or
                // replaces the stored array.
                return TryGetValue((type, isDeclaredOnly), out var value) ? value : null;
            }
            set
            {
                if (TryGetValue((type, isDeclaredOnly), out _))
                {
                    base[(type, isDeclaredOnly)] = value;
                }
                else
                {
                    Add((type, isDeclaredOnly), value);
                }
            }
        }
    }

}
