// Helpers the scene builders use to make objects, wire buttons and fill blank references.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Build
{
    /// <summary>
    /// Makes a GameObject and, when a parent is given, attaches it with worldPositionStays false,
    /// so the child takes its place in the parent's space instead of keeping a world position; a
    /// null parent leaves it at the scene root. The active flag is applied after parenting.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Returns the added component, not the object; reach the object through its gameObject
    /// property.
    /// </summary>
    public static T Obj<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// A null onClick gives a button with no listener, for callers that wire it later.
    /// </summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Button b = Obj<Button>(name, parent, active);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A scene button wired to a method taking one argument, as the editor wires them.</summary>
    public static Button Button<T>(string name, Transform parent, UnityAction<T> onClick, T argument, bool active = true)
    {
        // The argument is captured in the closure when the button is made, so every click passes
        // that same value (for a reference type, that same object).
        return Button(name, parent, () => onClick(argument), active);
    }

    /// <summary>
    /// The name is set before init runs, so init sees it and may still change it; a null init
    /// leaves the asset with its defaults.
    /// </summary>
    public static T Asset<T>(string name, Action<T> init = null) where T : ScriptableObject
    {
        T so = ScriptableObject.CreateInstance<T>();
        so.name = name;
        init?.Invoke(so);
        return so;
    }

    /// <summary>
    /// Adds one record to the animator's event list, made from the state name, the time in seconds
    /// and the function name.
    /// </summary>
    public static void Event(Animator animator, string state, float time, string function)
    {
        animator.events.Add(new AnimationEvent(state, time, function));
    }

    /// <summary>Gives every still-unset serialized GameObject / Component reference under the roots a
    /// blank child object named after the field, as a scene's art and labels would fill them.</summary>
    public static void FillBlanks(params GameObject[] roots)
    {
        // Inactive children are searched too. The component list is taken once per root, so
        // components that this pass adds to new children are not visited, and their own blank
        // fields stay unset.
        foreach (GameObject root in roots)
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                foreach (FieldInfo f in Fields(mb.GetType()))
                {
                    // A field counts as set when it is non-null and not a destroyed Unity object;
                    // Unity's bool conversion is false for a destroyed object, so those are
                    // replaced like nulls.
                    if (f.GetValue(mb) != null && !(f.GetValue(mb) is UnityEngine.Object o && !o)) continue;
                    // GameObject fields get an inactive child, and concrete component fields get
                    // an active child carrying that component. Transform-typed fields take the new
                    // child's own transform, because every GameObject already has one. Abstract
                    // types and all other field types are left untouched.
                    if (f.FieldType == typeof(GameObject)) f.SetValue(mb, Obj(f.Name, mb.transform, false));
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType != typeof(Transform) && f.FieldType != typeof(RectTransform))
                        f.SetValue(mb, Obj(f.Name, mb.transform).AddComponent(f.FieldType));
                    else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform))
                        f.SetValue(mb, Obj(f.Name, mb.transform).transform);
                }
    }

    /// <summary>
    /// Walks from the concrete type up to MonoBehaviour without including it. DeclaredOnly returns
    /// each level's fields once, and it also reaches private fields of base classes, which a plain
    /// GetFields call does not return. The filter follows Unity's serialization rule: public or
    /// [SerializeField], not readonly and not [NonSerialized].
    /// </summary>
    static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    yield return f;
    }
}
