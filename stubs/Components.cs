// A stand-in for the Unity engine, which these machines lack: the components that only hold
// values for the scripts, and a blank sprite.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
    }

    // A blank placeholder with a name.
    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The Camera of the active object tagged "MainCamera".
        public static Camera main => Engine.objects.Find(o => o.CompareTag("MainCamera") && o.ActiveInHierarchy)?.GetComponent<Camera>();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetInteger(string name, int value) => ints[name] = value;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.U2D
{
    public class PixelPerfectCamera : Behaviour
    {
    }
}
