using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>Plays input lines through the example's host, as the start command does.</summary>
static class Play
{
    /// <summary>The start screen lines that give keyboard 1, keyboard 2, pad 3 and the mouse.</summary>
    public static readonly string[] ChooseControllers = { "Space", "RightArrow", "", "KeypadEnter", "360_XButton_03", "click=Slot4" };

    public static StringWriter Output;

    public static Host Scene(int scene, params string[] lines)
    {
        Output = new StringWriter();
        Console.SetOut(Output);
        var host = new Host(scene);
        return host.Then(lines);
    }

    public static Host Then(this Host host, params string[] lines)
    {
        foreach (string line in lines) host.Run(line);
        return host;
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static Vector3 At(string name) => GameObject.Find(name).transform.position;

    public static bool Shown(string name) => GameObject.Find(name)?.GetComponent<UnityEngine.UI.Image>().enabled == true;

    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
}
