// Stand-in for 2D Toolkit (tk2d, global namespace) and TextMesh Pro (TMPro): sprites keep their
// sprite name and colour, text meshes their text and colour, buttons reach their handlers when
// pressed (Press, used by Engine.Press), animators play named clips on the simulated clock.
using System;
using System.Linq;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        [SerializeField] string m_text = "";
        [SerializeField] Color m_color = Color.white;
        public string text { get { return m_text; } set { m_text = value; } }
        public Color color { get { return m_color; } set { m_color = value; } }
    }

    public class TextMeshPro : TMP_Text { }
}

public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text = "";
    [SerializeField] Color _color = Color.white;
    public string text { get { return _text; } set { _text = value; } }
    public Color color { get { return _color; } set { _color = value; } }
}

public class tk2dSpriteDefinition
{
    public string name;
}

/// <summary>A sprite collection: only the sprite names are kept.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
    [SerializeField] internal string[] spriteNames = new string[0];

    internal string NameOf(int id) { return id >= 0 && id < spriteNames.Length ? spriteNames[id] : id.ToString(); }

    /// <summary>
    /// Only the names are kept; the texture, size, regions and anchors are ignored, so the
    /// collection holds no sprite definitions, unlike tk2d.
    /// </summary>
    public static tk2dSpriteCollectionData CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, string[] names, Rect[] regions, Vector2[] anchors)
    {
        var data = new GameObject("SpriteCollection").AddComponent<tk2dSpriteCollectionData>();
        data.spriteNames = names.ToArray();
        return data;
    }
}

public class tk2dSpriteCollectionSize
{
    public float width, height;
}

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] internal string spriteName = "";
    [SerializeField] int spriteId;
    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;
    [SerializeField] int sortingOrder;

    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }
    public int SortingOrder { get { return sortingOrder; } set { sortingOrder = value; } }
    public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

    public bool SetSprite(string spriteName)
    {
        this.spriteName = spriteName;
        if (collection != null) spriteId = Array.IndexOf(collection.spriteNames, spriteName);
        // Always returns true, and an unknown name leaves spriteId at -1, unlike tk2d, which
        // returns false when the name is not in the collection.
        return true;
    }

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
        spriteName = collection != null ? collection.NameOf(newSpriteId) : newSpriteId.ToString();
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        return SetSprite(spriteName);
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        collection = newCollection;
        SetSprite(newSpriteId);
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] Vector2 _dimensions = new Vector2(50, 50);
    public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField] Rect _clipRect = new Rect(0, 0, 1, 1);
    public Rect ClipRect { get { return _clipRect; } set { _clipRect = value; } }
}

public class tk2dCamera : MonoBehaviour
{
    /// <summary>The scene's camera; one is made if the scene has none.</summary>
    public static tk2dCamera Instance
    {
        get { return UnityEngine.StandIn.Engine.Find<tk2dCamera>() ?? new GameObject("tk2dCamera").AddComponent<tk2dCamera>(); }
    }
}

/// <summary>A button: a press raises ButtonDownEvent, sends messageName to targetObject, then ButtonPressedEvent and CallOnClik.</summary>
public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);

    public GameObject targetObject;
    public string messageName = "";
    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonPressedEvent;
    public Action CallOnClik;

    /// <summary>Stand-in only: a tap on the button.</summary>
    public void Press()
    {
        ButtonDownEvent?.Invoke(this);
        if (targetObject != null && !string.IsNullOrEmpty(messageName)) targetObject.SendMessage(messageName);
        ButtonPressedEvent?.Invoke(this);
        CallOnClik?.Invoke();
    }
}

public class tk2dUIBaseItemControl : MonoBehaviour { }

/// <summary>A toggle: a press switches it (selects it in its group) and raises CallOnClik.</summary>
public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    [SerializeField] bool isOn;
    public Action CallOnClik;
    public bool IsOn { get { return isOn; } set { isOn = value; } }

    /// <summary>Stand-in only: a tap on the toggle.</summary>
    public void Press()
    {
        for (var t = transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<tk2dUIToggleButtonGroup>();
            if (group == null) continue;
            int index = Array.IndexOf(group.Buttons(), this);
            if (index < 0) continue;
            group.SelectedIndex = index;
            CallOnClik?.Invoke();
            return;
        }
        isOn = !isOn;
        CallOnClik?.Invoke();
    }
}

/// <summary>A group of toggles of which one is on; a change raises OnChange and sends SendMessageOnChangeMethodName to sendMessageTarget.</summary>
public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    public tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
    [SerializeField] int selectedIndex;
    public event Action OnChange;
    public GameObject sendMessageTarget;
    public string SendMessageOnChangeMethodName = "";

    internal tk2dUIToggleButton[] Buttons()
    {
        return toggleBtns.Length > 0 ? toggleBtns : GetComponentsInChildren<tk2dUIToggleButton>(true);
    }

    public int SelectedIndex
    {
        get { return selectedIndex; }
        set
        {
            var buttons = Buttons();
            for (int i = 0; i < buttons.Length; i++) if (buttons[i] != null) buttons[i].IsOn = i == value;
            if (selectedIndex == value) return;
            selectedIndex = value;
            OnChange?.Invoke();
            if (sendMessageTarget != null && SendMessageOnChangeMethodName != "") sendMessageTarget.SendMessage(SendMessageOnChangeMethodName);
        }
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    [SerializeField] float contentLength;
    [SerializeField] float value;
    public bool allowSwipeScrolling = true;

    public float ContentLength { get { return contentLength; } set { contentLength = value; } }
    public float Value { get { return value; } set { this.value = Mathf.Clamp(value, 0, 1); } }
    public void SetScrollPercentWithoutEvent(float newScrollPercent) { value = Mathf.Clamp(newScrollPercent, 0, 1); }
}

public class tk2dSpriteAnimationClip
{
    public string name;
}

/// <summary>Plays named clips of 30 frames on the simulated clock: an event at frame 15, completion at the end.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>
    /// Every clip counts as 30 frames with one event at frame 15, whatever its name, unlike tk2d,
    /// where frames and events come from the clip in the animation library.
    /// </summary>
    const float Frames = 30, EventFrame = 15;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    [SerializeField] float clipFps = 30;
    tk2dSpriteAnimationClip clip;
    float frame;

    public float ClipFps { get { return clipFps; } set { clipFps = value; } }
    public void Play(string name) { PlayFrom(name, 0); }

    public void PlayFrom(string name, float clipStartTime)
    {
        clip = new tk2dSpriteAnimationClip { name = name };
        frame = clipStartTime * clipFps;
    }

    public void Stop() { clip = null; }

    void Update()
    {
        if (clip == null) return;
        float before = frame;
        frame += Time.deltaTime * clipFps;
        var playing = clip;
        if (before < EventFrame && frame >= EventFrame) AnimationEventTriggered?.Invoke(this, playing, 0);
        if (clip == playing && frame >= Frames)
        {
            clip = null;
            AnimationCompleted?.Invoke(this, playing);
        }
    }
}
