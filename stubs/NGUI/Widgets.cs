// Stand-in for NGUI's widgets (UIWidget, UISprite, UIAtlas, UILabel, UITextList, UISlider, UIPanel),
// NGUITools.AddChild and UIButton. Nothing is drawn; the host prints what they hold.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    int mWidth = 100;
    [SerializeField]
    int mHeight = 100;
    public Color color = Color.white;

    Transform anchor;

    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public float alpha { get { return color.a; } set { color.a = value; } }

    public void SetAnchor(Transform t) { anchor = t; }

    /// <summary>Anchored to all sides of its target with no margin, the widget sits on it.</summary>
    public void ResetAndUpdateAnchors()
    {
        if (anchor != null) transform.position = anchor.position;
    }
}

public class UIBasicSprite : UIWidget { }

public class UISprite : UIBasicSprite
{
    [SerializeField]
    UIAtlas mAtlas;
    [SerializeField]
    string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    public UISpriteData GetAtlasSprite() { return atlas == null ? null : atlas.GetSprite(spriteName); }
}

public class UISpriteData
{
    public string name;
    public int width, height;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UILabel : UIWidget
{
    [SerializeField]
    string mText = string.Empty;

    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

/// <summary>The in-game console: each line added is printed.</summary>
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    readonly List<string> paragraphs = new List<string>();

    public void Add(string text)
    {
        paragraphs.Add(text);
        Player.Print("console: " + text);
    }
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIPanel : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    internal static void Click(GameObject go)
    {
        foreach (var button in go.GetComponents<UIButton>())
            if (button.isActiveAndEnabled) EventDelegate.Execute(button.onClick);
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab, named as it, placed at its parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
