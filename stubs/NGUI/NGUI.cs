// Stand-in for the NGUI widget library, in the global namespace as NGUI has it, with only the
// members the game calls. Nothing is drawn: each widget keeps the state the game sets and reads.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    [SerializeField]
    int mWidth = 100;
    [SerializeField]
    int mHeight = 100;

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft
    }

    public UIWidget foregroundWidget;
    public FillDirection fillDirection = FillDirection.LeftToRight;
    [SerializeField]
    float mValue = 1f;

    /// <summary>Kept within 0..1.</summary>
    public float value
    {
        get { return mValue; }
        set { mValue = value < 0 ? 0 : value > 1 ? 1 : value; }
    }
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
}

/// <summary>Lays its children out in a row, one cell apart, in order.</summary>
public class UIGrid : MonoBehaviour
{
    [SerializeField]
    float cellWidth = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            child.localPosition = new Vector3(cellWidth * i++, 0, 0);
        }
    }
}

public class UITextList : MonoBehaviour
{
    public List<string> lines = new List<string>();

    public void Add(string text)
    {
        lines.Add(text);
    }
}

/// <summary>Remembers the direction it last played.</summary>
public class UIPlayTween : MonoBehaviour
{
    public AnimationOrTween.Direction lastDirection = AnimationOrTween.Direction.Toggle;

    public void Play(bool forward)
    {
        lastDirection = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
    }
}

/// <summary>The camera that handles touches: the one on this component's object.</summary>
public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;

    void Awake()
    {
        currentCamera = GetComponent<Camera>();
    }
}
