// Console host: starts a scene (Title unless named), runs 60 frames a second and reads standard
// input a line at a time (a key name, Component.field=value, screen, quit).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        GameHost.Init();
        EngineLoop.SelectionChanged += selected =>
        {
            TMP_Text text = selected == null ? null : selected.GetComponentInChildren<TMP_Text>();
            if (!string.IsNullOrEmpty(text?.text))
            {
                Console.WriteLine("> " + text.text);
            }
        };
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Title");

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line.Trim());
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        for (long frame = 0; ; frame++)
        {
            // 1フレームに1行
            if (lines.TryTake(out string command) && !Run(command))
            {
                return;
            }
            if (lines.IsCompleted)
            {
                return;
            }
            EngineLoop.Step();
            long wait = frame * 1000 / 60 - clock.ElapsedMilliseconds;
            if (wait > 0)
            {
                Thread.Sleep((int)wait);
            }
        }
    }

    /// <summary>Runs one input line; false ends the program.</summary>
    public static bool Run(string command)
    {
        if (command == "")
        {
            return true;
        }
        if (command == "quit")
        {
            return false;
        }
        if (command == "screen")
        {
            foreach (string line in Screen())
            {
                Console.WriteLine(line);
            }
            return true;
        }
        int eq = command.IndexOf('=');
        if (eq > 0)
        {
            SetField(command.Substring(0, eq), command.Substring(eq + 1));
        }
        else if (Enum.TryParse(command, out KeyCode key))
        {
            Input.Press(key);
        }
        else
        {
            Input.PressButton(command);
        }
        return true;
    }

    /// <summary>Sets "Component.field" or "Component.field[i]" of the first such component in the scene.</summary>
    public static void SetField(string path, string value)
    {
        int dot = path.IndexOf('.');
        string typeName = path.Substring(0, dot), fieldName = path.Substring(dot + 1);
        int index = -1;
        int bracket = fieldName.IndexOf('[');
        if (bracket > 0)
        {
            index = int.Parse(fieldName.Substring(bracket + 1, fieldName.Length - bracket - 2));
            fieldName = fieldName.Substring(0, bracket);
        }
        Component target = EngineLoop.SceneObjects().SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == typeName);
        if (target == null)
        {
            Console.WriteLine(typeName + " がありません");
            return;
        }
        FieldInfo field = GameHost.Field(target.GetType(), fieldName);
        if (index < 0)
        {
            field.SetValue(target, Parse(field.FieldType, value));
        }
        else
        {
            var list = (IList)field.GetValue(target);
            Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
            list[index] = Parse(element, value);
        }
    }

    static object Parse(Type type, string value)
    {
        return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>The path and shown text of each active, enabled text and image.</summary>
    public static List<string> Screen()
    {
        var result = new List<string>();
        foreach (GameObject go in EngineLoop.SceneObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (Graphic graphic in go.GetComponents<Graphic>())
            {
                if (graphic.enabled && (graphic is TMP_Text || graphic is Image))
                {
                    result.Add(PathOf(go.transform) + (graphic is TMP_Text text ? ": " + text.text : " [image]"));
                }
            }
        }
        return result;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
