/*
 * Extension helpers for an XML attribute lookup with a default, a reflection scan of all loaded
 * assemblies for concrete subclasses of T, and a uniform random pick from a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

public static class Helper
{
    public static string GetXmlAttribute(this XmlNode node, string attr, string defValue = "")
    {
        XmlAttribute attrValue = node.Attributes[attr];
        return attrValue == null ? defValue : attrValue.Value;
    }
    
    public static IEnumerable<Type> FindInheritorTypes<T>()
    {
        return AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => x.GetTypes()).Where(x =>
            x.IsClass && !x.IsAbstract && x.IsSubclassOf(typeof(T)));
    }

    public static T Random<T>(this IEnumerable<T> source)
    {
        // The integer upper bound of Range is exclusive, so every index from 0 to Count-1 can be
        // picked; the sequence is enumerated twice.
        return source.ElementAt(UnityEngine.Random.Range(0, source.Count()));
    }
}
