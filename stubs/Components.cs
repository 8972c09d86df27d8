// Stand-in for Unity's renderers, animator and sound (UnityEngine, UnityEngine.Rendering,
// UnityEngine.UIElements) and for TextMeshPro (TMPro): plain state, nothing drawn; a sound is only
// printed. AudioClip and Sprite are named blank placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Print("sound " + (clip == null ? "(none)" : clip.name));
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UIElements
{
    public class VisualElement { }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Behaviour
    {
        public string text;
        public float flexibleWidth, flexibleHeight;
        public void SetText(string sourceText, bool update = true) => text = sourceText;
    }
}
