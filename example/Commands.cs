/*
 * Turns one text line into an action on the running scene and returns a short result string for
 * the caller to print. "frames N" advances the engine by N fixed steps. "click OBJECT METHOD
 * [ARG...]" calls a public method by reflection on the first component, or else the GameObject
 * itself, that has a matching method. "slider NAME VALUE" sets a UI slider, and "show" lists the
 * scene's texts, slider values and filled-image amounts. Find resolves the object names for click
 * and slider.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands that stand for the engine's frames and the player's buttons and sliders.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Each "frames" step is one thirtieth of a second, so "frames 30" simulates one second.
    /// </summary>
    public const float FrameStep = 1f / 30f;

    public static string Execute(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps
        // between repeated spaces, so a blank line yields no words and an empty result.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        switch (words[0])
        {
            case "frames":
                int count = int.Parse(words[1], CultureInfo.InvariantCulture);
                for (int i = 0; i < count; i++)
                {
                    EngineHost.RunFrame(FrameStep);
                }
                return "ran " + count + " frames";
            case "click":
                // Words after the method name are joined back with single spaces into one
                // argument, so an argument may contain spaces; with no extra words the argument is
                // null and only parameterless methods can match.
                return Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
            case "slider":
                Slider slider = Find(words[1])?.GetComponent<Slider>();
                if (slider == null)
                {
                    return "no slider " + words[1];
                }
                slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                // Reads the value back from the slider rather than echoing the input, so the reply
                // shows what the slider kept after its own range limits.
                return words[1] + ": " + slider.value.ToString(CultureInfo.InvariantCulture);
            case "show":
                return Show();
            default:
                return "unknown command " + words[0];
        }
    }

    /// <summary>
    /// An active scene object by name; "NAME#N" is the N-th of several (from 0), as rows made from one prefab share a name.
    /// </summary>
    public static GameObject Find(string name)
    {
        int index = 0;
        // LastIndexOf with hash > 0 means a leading '#' is kept as part of the name; e.g. "Row#2"
        // becomes name "Row" with index 2, the third active match.
        int hash = name.LastIndexOf('#');
        if (hash > 0)
        {
            index = int.Parse(name.Substring(hash + 1), CultureInfo.InvariantCulture);
            name = name.Substring(0, hash);
        }
        return UnityEngine.Object.FindObjectsOfType<Transform>()
            .Select(t => t.gameObject)
            .Where(g => g.name == name && g.activeInHierarchy)
            .Skip(index)
            .FirstOrDefault();
    }

    static string Click(string objectName, string methodName, string arg)
    {
        GameObject target = Find(objectName);
        if (target == null)
        {
            return "no active object " + objectName;
        }
        // Components are searched first and the GameObject is appended last, so GameObject methods
        // such as SetActive are reached only if no MonoBehaviour on it has a method with that name
        // and argument count.
        foreach (object component in target.GetComponents<MonoBehaviour>().Cast<object>().Append(target))
        {
            // Matching uses only the name and the parameter count, so of overloads with the same
            // count the first one returned wins.
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (method == null)
            {
                continue;
            }
            // The single string argument is converted to the parameter's type before the call;
            // this conversion is outside the try block below.
            object[] args = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
            try
            {
                object result = method.Invoke(component, args);
                return result == null ? "ok" : "ok: " + result;
            }
            catch (TargetInvocationException e)
            {
                // Exceptions thrown inside the invoked method arrive wrapped in
                // TargetInvocationException, so the inner message is the one reported.
                return "Exception: " + e.InnerException.Message;
            }
        }
        return "no method " + methodName + " on " + objectName;
    }

    static object Convert(string value, Type type)
    {
        // Enum arguments are given by member name.
        if (type.IsEnum)
        {
            return Enum.Parse(type, value);
        }
        // The invariant culture makes "0.5" parse the same way whatever the machine's locale.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static string Show()
    {
        StringBuilder text = new StringBuilder("scene: " + SceneManager.GetActiveScene().name);
        foreach (Text item in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            text.Append("\n").Append(item.name).Append(": ").Append(item.text);
        }
        foreach (Slider item in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            text.Append("\n").Append(item.name).Append(": ").Append(item.value.ToString("0.##", CultureInfo.InvariantCulture));
        }
        // Only Filled images are listed, since fillAmount is what they display; these are the bars
        // Kit.Picture makes with filled set.
        foreach (Image item in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.type == Image.Type.Filled))
        {
            text.Append("\n").Append(item.name).Append(": ").Append(item.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        }
        return text.ToString();
    }
}
