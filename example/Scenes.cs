// What each scene holds, as the Unity editor would have composed it: the objects, the scripts on
// them and their serialized fields (private ones set by reflection, as Unity's serializer does).
// Art and sound are blank placeholders that carry only a name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        var scenes = new Action[] { StartScreen, () => Match(false), WinScreen, () => Match(true) };
        for (int i = 0; i < scenes.Length; i++)
        {
            int index = i;
            Engine.RegisterScene(index, () =>
            {
                string winner = PlayerPrefs.HasKey("winner") ? $" winner={PlayerPrefs.GetInt("winner")}" : "";
                Console.WriteLine($"== scene {index} loaded, saved{winner} winners=[{string.Join(",", PlayerPrefsX.GetIntArray("winners"))}]");
                scenes[index]();
            });
        }
    }

    /// <summary>Scene 0: four slots, a cursor for each keyboard, the dark overlay and the controls button.</summary>
    static void StartScreen()
    {
        var slots = new StartScreenSlot[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = Ui($"Slot{i + 1}", new Vector3(160 + 320 * i, 400));
            slot.AddComponent<Button>();
            Transform parent = slot.transform;
            slots[i] = Add<StartScreenSlot>(slot,
                "playerID", i + 1,
                "pressImage", Picture("Press" + (i + 1), parent, "press"),
                "xBoxButtonImage", Picture("PadButton" + (i + 1), parent, null),
                "playerImage", Picture("PlayerImage" + (i + 1), parent, null, false),
                "controllerImage", Picture("Controller" + (i + 1), parent, null, false),
                "controllerIDText", Label("ControllerID" + (i + 1), parent, "", false),
                "controllerxBoxIndicatorImage", Picture("PadIndicator" + (i + 1), parent, null, false),
                "playerSpritesByID", Arts("player1", "player2", "player3", "player4"),
                "xBoxButtonSpritesByID", Arts("A button", "B button", "X button", "Y button"),
                "xBoxIndicatorSprites", Arts("pad 1", "pad 2", "pad 3", "pad 4"),
                "controllerSprites", Arts("pad", "keyboard", "mouse"));
        }
        var selects = new KeyboardSelect[2];
        for (int k = 0; k < 2; k++)
        {
            GameObject select = Ui($"Keyboard{k + 1}Select", new Vector3(640, 240 - 40 * k));
            Image[] cursors = Enumerable.Range(0, 4).Select(i => Picture($"Keyboard{k + 1}Cursor{i + 1}", select.transform, $"keyboard {k + 1} cursor")).ToArray();
            for (int i = 0; i < 4; i++) cursors[i].transform.position = new Vector3(160 + 320 * i, 240 - 40 * k);
            selects[k] = Add<KeyboardSelect>(select, "keyboardID", k + 1, "keyboardPositions", cursors);
        }
        Add<StartScreen>(Ui("StartScreen", new Vector3(640, 360)),
            "playerSlots", slots, "keyboardSelects", selects, "darkOverlay", Picture("DarkOverlay", null, "dark", false));
        GameObject controls = Ui("Controls", new Vector3(1200, 680));
        controls.AddComponent<Button>();
        Add<ShowControls>(controls, "darkOverlay", Picture("ControlsOverlay", null, "dark", false), "controlsImage", Picture("ControlsImage", null, "controls", false));
    }

    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    static GameObject Ui(string name, Vector3 position, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    static Image Picture(string name, Transform parent, string sprite, bool enabled = true)
    {
        Image image = Ui(name, parent ? parent.position : new Vector3(640, 360), parent).AddComponent<Image>();
        image.sprite = sprite == null ? null : Art(sprite);
        image.enabled = enabled;
        return image;
    }

    static Text Label(string name, Transform parent, string text, bool enabled = true)
    {
        Text label = Ui(name, parent ? parent.position : new Vector3(640, 360), parent).AddComponent<Text>();
        label.text = text;
        label.enabled = enabled;
        return label;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static Sprite[] Arts(params string[] names) => names.Select(Art).ToArray();

    /// <summary>Adds the script and sets its fields, given as name and value in turn.</summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static void Set(object target, string name, object value)
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, all);
            PropertyInfo property = t.GetProperty(name, all);
            Type type = field?.FieldType ?? property?.PropertyType;
            if (type == null) continue;
            if (type.IsPrimitive && value is IConvertible) value = Convert.ChangeType(value, type);
            if (field != null) field.SetValue(target, value);
            else property.SetValue(target, value);
            return;
        }
        throw new ArgumentException($"{target.GetType().Name} has no field {name}");
    }
}
