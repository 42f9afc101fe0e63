// The host: starts build index 0 (or the scene named on the command line), then runs the typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RALNEVAN.OneClickWeaponCreator;
using Display = UnityEngine.Screen;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Start(args.FirstOrDefault());
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                if (!Run(line, Console.Out)) break;
        }

        /// <summary>A fresh engine with the build list, on build index 0 or the named scene, after its first frame.</summary>
        public static void Start(string scene = null)
        {
            Engine.Reset();
            Scenes.Register();
            if (scene == null) Engine.LoadScene(0);
            else if (int.TryParse(scene, out int index)) Engine.LoadScene(index);
            else Engine.LoadScene(scene);
            Engine.Frame();
        }

        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Run(string line, TextWriter output)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    GameObject target = GameObject.Find(arg);
                    Button button = target?.GetComponent<Button>();
                    if (target?.GetComponent<GenericButton>() != null) { UnityEngine.Input.mousePosition = Aim(target.transform); UnityEngine.Input.Tap("Mouse0"); Engine.Frame(); }
                    else if (button == null || !button.interactable) output.WriteLine("no button " + arg);
                    else Engine.Frame(button.onClick.Invoke);
                    break;
                case "key":
                case "press":
                    UnityEngine.Input.Tap(arg); Engine.Frame(); break;
                case "hold": UnityEngine.Input.Press(arg); break;
                case "release": UnityEngine.Input.Release(arg); break;
                case "axis": UnityEngine.Input.SetAxis(arg.Substring(0, arg.LastIndexOf(' ')), float.Parse(arg.Substring(arg.LastIndexOf(' ') + 1), System.Globalization.CultureInfo.InvariantCulture)); break;
                case "frames": Engine.Frames(int.Parse(arg)); break;
                case "wait": Engine.Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "screen": foreach (string text in Screen()) output.WriteLine(text); break;
                case "quit": return false;
                default: output.WriteLine("unknown command " + words[0]); break;
            }
            return !Engine.QuitRequested;
        }

        /// <summary>The mouse over a Button2D (its position, a screen fraction) or a Button3D (as Camera.main sees it).</summary>
        static Vector3 Aim(Transform t)
        {
            if (t.GetComponent<Button2D>() != null) return new Vector3(t.position.x * Display.width, t.position.y * Display.height, 0);
            Transform eye = Camera.main.transform;
            Vector3 d = eye.InverseTransformDirection(t.position - eye.position);
            float tan = Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(Display.width / 2f + d.x / d.z / tan * Display.height / 2f, (0.5f + d.y / d.z / tan / 2f) * Display.height, 0);
        }

        /// <summary>The screen stand-in: the text of every active UI Text and TextMesh, as "name: text".</summary>
        public static string[] Screen() =>
            UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled).Select(t => t.name + ": " + t.text)
                .Concat(UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => t.name + ": " + t.text)).ToArray();
    }
}
