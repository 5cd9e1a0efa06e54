// The host's part: registers the scene builders, loads "Entry", then runs the player's typed
// commands, one a line, until the input ends or the game quits:
//   tap OBJECT METHOD [ARG]  calls that method (a button's target, or a message such as
//                            OnApplicationPause) of a component on the active object of that name
//   key KEYCODE              the key is down for the next frame, which runs
//   axis NAME VALUE          sets an input axis that the bike reads
//   wait SECONDS             runs the frames of that much game time
//   load SCENE               loads a scene
//   show                     prints each active object, indented, with a Text's value
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Entry");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            try
            {
                Run(a);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e));
            }
        }
    }

    static void Run(string[] a)
    {
        switch (a[0])
        {
            case "tap": Tap(a[1], a[2], a.Length > 3 ? a[3] : null); break;
            case "key":
                Input.keysDown.Add(Enum.Parse<KeyCode>(a[1]));
                PlayerLoop.Step();
                break;
            case "axis": Input.axes[a[1]] = float.Parse(a[2], CultureInfo.InvariantCulture); break;
            case "wait": PlayerLoop.Run(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
            case "load": SceneManager.LoadScene(a[1]); break;
            case "show": PlayerLoop.roots.ToList().ForEach(g => Show(g, 0)); break;
            default: Console.WriteLine("! unknown command " + a[0]); break;
        }
    }

    static void Tap(string objectName, string method, string arg)
    {
        GameObject go = PlayerLoop.roots.ToList().Select(g => Find(g, objectName)).FirstOrDefault(g => g != null)
            ?? throw new ArgumentException("no active object " + objectName);
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            m.Invoke(c, args);
            return;
        }
        throw new ArgumentException(objectName + " has no method " + method);
    }

    static GameObject Find(GameObject go, string name)
    {
        if (!go.activeSelf) return null;
        if (go.name == name) return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject found = Find(go.transform.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        Text text = go.GetComponent<Text>();
        Console.WriteLine(new string(' ', depth * 2) + go.name + (text != null ? ": " + text.text : string.Empty));
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
