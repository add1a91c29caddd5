using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Small helpers that the scene builders use to lay out objects.</summary>
static class Ui
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name, true);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>An object that carries a Text with its caption.</summary>
    public static GameObject Label(string name, string caption, GameObject parent = null, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<Text>().text = caption;
        return go;
    }

    public static Text Text(string name, GameObject parent) { return Label(name, "", parent).GetComponent<Text>(); }

    public static GameObject Button(string name, GameObject parent, UnityAction click, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(click);
        return go;
    }

    /// <summary>An object that EasyTween opens (active) and closes (inactive).</summary>
    public static GameObject Tween(GameObject go)
    {
        go.AddComponent<EasyTween>();
        return go;
    }

    public static Image Picture(GameObject go, string sprite)
    {
        var image = go.GetComponent<Image>() ?? go.AddComponent<Image>();
        image.sprite = sprite == null ? null : new Sprite(sprite);
        return image;
    }
}
