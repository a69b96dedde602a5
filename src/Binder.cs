/*
 * Keeps one registered object per exact runtime type. Public fields marked [Inject] are filled
 * from those objects by reflection, and Find returns them directly. An object is found only by its
 * own runtime type, not by a base class or an interface.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Binder
{
    Dictionary<Type, object> _uniqueInstances = new Dictionary<Type, object>();

    public void RegisterUnique(object o)
    {
        var type = o.GetType();
        if (_uniqueInstances.ContainsKey(type))
        {
            Debug.LogWarningFormat("A binding already exist for this type {0}", type);
        }
        // Registering a second object of the same type replaces the first, after the warning.
        _uniqueInstances[type] = o;
    }

    public void UnregisterUnique(object o)
    {
        var type = o.GetType();
        object registered;
        // Removal needs the very instance that is registered; any other object of that type leaves
        // the binding in place.
        if (_uniqueInstances.TryGetValue(type, out registered) && registered == o)
        {
            _uniqueInstances.Remove(type);
        }
        else
        {
            Debug.LogWarning("This object is not registered.");
        }
    }

    public void InjectAll(object o)
    {
        var type = o.GetType();

        // GetFields with no flags returns only public fields, so non-public [Inject] fields are
        // never filled.
        var fields = type.GetFields();
        foreach(var field in fields)
        {
            if (Attribute.IsDefined(field, typeof(Inject)))
            {
                object fieldInstance;

                var fieldType = field.FieldType;
                if (_uniqueInstances.TryGetValue(fieldType, out fieldInstance))
                {
                    field.SetValue(o, fieldInstance);
                }
                else
                {
                    Debug.LogErrorFormat("Instance not found for type {0}.", fieldType);
                }
            }
        }
    }

    public T Find<T>() where T :class
    {
        object instance;
        if(_uniqueInstances.TryGetValue(typeof(T), out instance))
        {
            return instance as T;
        }
        return null;
    }
}

[AttributeUsage(AttributeTargets.Field, Inherited = false)]
public class Inject : Attribute
{
  public Inject() {}
}
