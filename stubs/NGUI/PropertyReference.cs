// Stand-in for NGUI's PropertyReference: a field or property of a target object, read and written by name.
using System;
using System.Reflection;
using UnityEngine;

public class PropertyReference
{
    public object target;
    public string name;

    private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public PropertyReference()
    {
    }

    public PropertyReference(object target, string name)
    {
        this.target = target;
        this.name = name;
    }

    public object Get()
    {
        if (target == null || string.IsNullOrEmpty(name))
            return null;
        FieldInfo field = FindField();
        if (field != null)
            return field.GetValue(target);
        PropertyInfo property = FindProperty();
        if (property != null && property.CanRead)
            return property.GetValue(target);
        return null;
    }

    public bool Set(object value)
    {
        if (target == null || string.IsNullOrEmpty(name))
            return false;
        FieldInfo field = FindField();
        if (field != null)
        {
            field.SetValue(target, Convert(value, field.FieldType));
            return true;
        }
        PropertyInfo property = FindProperty();
        if (property != null && property.CanWrite)
        {
            property.SetValue(target, Convert(value, property.PropertyType));
            return true;
        }
        return false;
    }

    private static object Convert(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
            return value;
        return System.Convert.ChangeType(value, type);
    }

    private FieldInfo FindField()
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, Flags | BindingFlags.DeclaredOnly);
            if (field != null)
                return field;
        }
        return null;
    }

    private PropertyInfo FindProperty()
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            PropertyInfo property = type.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
            if (property != null)
                return property;
        }
        return null;
    }
}
