using System;
using UnityEngine;

/// <summary>
/// Helpers that build a scene's objects in code, as the editor's scene files would hold them.
/// </summary>
public static class SceneKit
{
    public static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>A UI root that starts at the given alpha; a screen fades its anchor in.</summary>
    public static GameObject Panel(string name, GameObject parent, float alpha)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<UIPanel>().alpha = alpha;
        return go;
    }

    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
    {
        UISprite sprite = Add<UISprite>(name, parent);
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static UIButton Button(string name, GameObject parent, EventDelegate.Callback onClick)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<UISprite>().spriteName = name;
        UIButton button = go.AddComponent<UIButton>();
        if (onClick != null)
        {
            EventDelegate.Set(button.onClick, onClick);
        }
        return button;
    }

    /// <summary>An object out of the scene that scripts copy with Instantiate.</summary>
    public static GameObject Prefab(string name)
    {
        return EngineHost.MakePrefab(new GameObject(name));
    }

    public static T[] Many<T>(string name, GameObject parent, int count, Func<string, GameObject, T> make)
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = make(name + i, parent);
        }
        return items;
    }
}
