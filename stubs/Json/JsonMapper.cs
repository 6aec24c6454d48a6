// Replacement for the JSON library whose [JsonSerializable] attribute the scripts use: maps those properties to and from JSON text, on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

public enum JsonOption
{
    None,
    Container
}

/// <summary>Maps the property to the JSON key of that name; a Container holds elements of the given type.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class JsonSerializableAttribute : Attribute
{
    public readonly string Name;
    public readonly JsonOption Option;
    public readonly Type Type;

    public JsonSerializableAttribute(string name) : this(name, JsonOption.None, null)
    {
    }

    public JsonSerializableAttribute(string name, JsonOption option, Type type)
    {
        Name = name;
        Option = option;
        Type = type;
    }
}

public static class JsonMapper
{
    public static string ToJson(object value)
    {
        JsonNode node = Write(value);
        return node == null ? "null" : node.ToJsonString();
    }

    public static T FromJson<T>(string json)
    {
        return (T)Read(typeof(T), JsonNode.Parse(json));
    }

    /// <summary>The mapped properties of the type and its bases, the most derived first.</summary>
    static List<KeyValuePair<PropertyInfo, JsonSerializableAttribute>> Mapped(Type type)
    {
        var mapped = new List<KeyValuePair<PropertyInfo, JsonSerializableAttribute>>();
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var attribute = p.GetCustomAttribute<JsonSerializableAttribute>();
                if (attribute != null && !mapped.Exists(m => m.Value.Name == attribute.Name))
                {
                    mapped.Add(new KeyValuePair<PropertyInfo, JsonSerializableAttribute>(p, attribute));
                }
            }
        }
        return mapped;
    }

    static JsonNode Write(object value)
    {
        if (value == null) return null;
        if (value is IList list)
        {
            var array = new JsonArray();
            foreach (object item in list) array.Add(Write(item));
            return array;
        }
        var mapped = Mapped(value.GetType());
        if (mapped.Count == 0) return JsonSerializer.SerializeToNode(value, value.GetType());
        var obj = new JsonObject();
        foreach (var m in mapped) obj[m.Value.Name] = Write(m.Key.GetValue(value));
        return obj;
    }

    static object Read(Type type, JsonNode node)
    {
        if (node == null) return null;
        if (typeof(IList).IsAssignableFrom(type))
        {
            var list = (IList)Activator.CreateInstance(type);
            foreach (JsonNode item in node.AsArray()) list.Add(Read(type.GetGenericArguments()[0], item));
            return list;
        }
        var mapped = Mapped(type);
        if (mapped.Count == 0) return node.Deserialize(type);
        object obj = Activator.CreateInstance(type, true);
        foreach (var m in mapped)
        {
            JsonNode value;
            if (node.AsObject().TryGetPropertyValue(m.Value.Name, out value))
            {
                m.Key.SetValue(obj, Read(m.Key.PropertyType, value));
            }
        }
        return obj;
    }
}
