// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): sprites, animation, text meshes.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plain art handle: new Sprite() with a name. XmlSerializer writes only its name.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor = Color.black;
        public static Material skybox;
    }

    /// <summary>
    /// Keeps the parameters it is given.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }

        public void SetInteger(string name, int value) { parameters[name] = value; }

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public void SetTrigger(string name) { parameters[name] = true; }

        public float GetFloat(string name) { object value; return parameters.TryGetValue(name, out value) && value is float ? (float)value : 0f; }

        public int GetInteger(string name) { object value; return parameters.TryGetValue(name, out value) && value is int ? (int)value : 0; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }
}
