/*
 * Parses one console line as a command and acts on the running game. "wait" advances the engine by
 * a number of seconds. "tap" clicks a button or turns on a toggle, found by object name. "key
 * escape" presses Escape and steps once. "screen" prints one line per Text, Image, SpriteRenderer
 * and SkeletonAnimation that Object.FindObjectsOfType returns. "quit" ends the application. Any
 * other input, including a known command with a wrong argument, prints the usage line.
 */
using System;
using System.Globalization;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    public static void Execute(string line)
    {
        // Splits at most once, so "tap Start Button" keeps "Start Button" as one argument.
        // Trimming and dropping empty entries make a blank line give zero parts.
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (parts.Length == 0)
        {
            return;
        }
        string arg = parts.Length > 1 ? parts[1] : "";
        float seconds;
        // Seconds parse with the invariant culture, so "wait 0.5" works under any locale, while
        // "wait abc" falls through to the usage line.
        if (parts[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Engine.Run(seconds);
        }
        else if (parts[0] == "tap" && arg != "")
        {
            Tap(arg);
        }
        else if (parts[0] == "key" && arg == "escape")
        {
            Input.Press(KeyCode.Escape);
            Engine.Step();
        }
        else if (parts[0] == "screen" && arg == "")
        {
            Console.Out.Write(Screen());
        }
        else if (parts[0] == "quit" && arg == "")
        {
            Application.Quit();
        }
        else
        {
            Console.Out.WriteLine("usage: wait SECONDS | tap NAME | key escape | screen | quit");
        }
    }

    /// <summary>
    /// A Button wins over a Toggle on the same object, and it is clicked even when not
    /// interactable. A toggle is only ever turned on, and only when interactable. A missing object
    /// and an object with neither component print the same message.
    /// </summary>
    static void Tap(string name)
    {
        var go = GameObject.Find(name);
        var button = go != null ? go.GetComponent<Button>() : null;
        var toggle = go != null ? go.GetComponent<Toggle>() : null;
        if (button != null)
        {
            button.onClick.Invoke();
        }
        else if (toggle != null && toggle.interactable)
        {
            toggle.isOn = true;
        }
        else
        {
            Console.Out.WriteLine("nothing to tap named " + name);
        }
    }

    /// <summary>
    /// The groups come in a fixed order: texts, images, sprites, then skeletons. Within a group the
    /// order is whatever FindObjectsOfType returns.
    /// </summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (var text in Object.FindObjectsOfType<Text>())
        {
            sb.AppendLine(text.gameObject.name + " text \"" + text.text + "\"");
        }
        foreach (var image in Object.FindObjectsOfType<Image>())
        {
            sb.AppendLine(image.gameObject.name + " image " + Pic(image.sprite, image.color));
        }
        foreach (var sprite in Object.FindObjectsOfType<SpriteRenderer>())
        {
            sb.AppendLine(sprite.gameObject.name + " sprite " + Pic(sprite.sprite, sprite.color) + " at " + At(sprite.transform));
        }
        foreach (var skeleton in Object.FindObjectsOfType<SkeletonAnimation>())
        {
            sb.AppendLine(skeleton.gameObject.name + " skeleton skin " + skeleton.initialSkinName + " animation " + skeleton.AnimationState.animationName + " at " + At(skeleton.transform));
        }
        return sb.ToString();
    }

    static string Pic(Sprite sprite, Color c)
    {
        return (sprite != null ? sprite.name : "none") + " color (" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")";
    }

    static string At(Transform t)
    {
        // Shows only x and y of the world position and the z Euler angle.
        return "(" + F(t.position.x) + ", " + F(t.position.y) + ") angle " + F(t.rotation.eulerAngles.z);
    }

    /// <summary>
    /// Two decimals in the invariant culture, for example 0.5f gives "0.50" and -1.234f gives
    /// "-1.23".
    /// </summary>
    static string F(float v)
    {
        return v.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
