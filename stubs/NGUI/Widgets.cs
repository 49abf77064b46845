// Stand-in for NGUI's widgets and their assets: UIWidget (colour, alpha, size, aspect and
// anchor), UILabel, UISprite, UITexture, UIAtlas, UISpriteData, UIFont, UISpriteAnimation, UIPanel
// and UIRoot. Nothing is drawn: widgets keep what they are given, in the units NGUI uses.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public Color color = Color.white;
    [SerializeField] int mWidth = 100, mHeight = 100;
    [SerializeField] AspectRatioSource mKeep;
    [SerializeField] float aspectRatio = 1f;
    [SerializeField] Transform anchorTarget;
    [SerializeField] Vector4 anchorOffsets;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(value / aspectRatio);
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(value * aspectRatio);
        }
    }

    /// <summary>Keeps the current width to height ratio when the named side changes.</summary>
    public AspectRatioSource keepAspectRatio
    {
        get { return mKeep; }
        set
        {
            mKeep = value;
            aspectRatio = (float)mWidth / mHeight;
        }
    }

    /// <summary>Sets the widget to its content's native size.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    /// <summary>Edges follow the target's edges (its position when it has no widget) by these offsets.</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        anchorTarget = go.transform;
        anchorOffsets = new Vector4(left, bottom, right, top);
        UpdateAnchor();
    }

    void Update() { UpdateAnchor(); }

    void UpdateAnchor()
    {
        if (anchorTarget == null) return;
        UIWidget w = anchorTarget.GetComponent<UIWidget>();
        Vector4 o = anchorOffsets;
        Vector3 centre = new Vector3((o.x + o.z) * 0.5f, (o.y + o.w) * 0.5f, 0f);
        transform.position = anchorTarget.TransformPoint(centre);
        if (w == null) return;
        mWidth = w.width + Mathf.RoundToInt(o.z - o.x);
        mHeight = w.height + Mathf.RoundToInt(o.w - o.y);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public UIFont bitmapFont;
}

public class UIFont : MonoBehaviour { }

public class UISpriteData
{
    public string name;
    public int width, height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) { return spriteList.FirstOrDefault(s => s.name == name); }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    float mFill = 1f;

    public float fillAmount
    {
        get { return mFill; }
        set { mFill = Mathf.Clamp01(value); }
    }

    public bool isValid { get { return GetAtlasSprite() != null; } }

    public UISpriteData GetAtlasSprite() { return atlas != null ? atlas.GetSprite(spriteName) : null; }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd == null) return;
        width = sd.width;
        height = sd.height;
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture == null) return;
        width = mainTexture.width;
        height = mainTexture.height;
    }
}

/// <summary>Plays the atlas sprites whose names start with the prefix, in name order.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    [NonSerialized] float delta;
    [NonSerialized] int index;

    string[] Frames(UISprite sprite)
    {
        if (sprite.atlas == null) return new string[0];
        return sprite.atlas.spriteList.Select(s => s.name).Where(n => n.StartsWith(namePrefix)).OrderBy(n => n, StringComparer.Ordinal).ToArray();
    }

    void Update()
    {
        UISprite sprite = GetComponent<UISprite>();
        string[] frames = Frames(sprite);
        if (frames.Length < 2 || framesPerSecond <= 0) return;
        delta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (delta >= rate)
        {
            delta -= rate;
            if (index + 1 < frames.Length || loop) index = (index + 1) % frames.Length;
        }
        sprite.spriteName = frames[index];
    }

    public void ResetToBeginning()
    {
        index = 0;
        delta = 0f;
        UISprite sprite = GetComponent<UISprite>();
        string[] frames = Frames(sprite);
        if (frames.Length > 0) sprite.spriteName = frames[0];
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    /// <summary>Clip rectangle in local units: centre x, y, width, height; no clipping when its size is zero.</summary>
    public Vector4 baseClipRegion;

    public bool IsVisible(Vector3 worldPos)
    {
        if (alpha < 0.001f) return false;
        if (baseClipRegion.z <= 0f || baseClipRegion.w <= 0f) return true;
        Vector3 p = transform.InverseTransformPoint(worldPos);
        return Mathf.Abs(p.x - baseClipRegion.x) <= baseClipRegion.z * 0.5f
            && Mathf.Abs(p.y - baseClipRegion.y) <= baseClipRegion.w * 0.5f;
    }
}

/// <summary>Scales its tree so that manualHeight UI units fill the screen's height.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    void Start() { Update(); }

    void Update()
    {
        float s = 2f / manualHeight;
        transform.localScale = new Vector3(s, s, s);
    }
}
