// The build list and the small builders the scenes share. Scenes are built in code; art is blank placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.AddScene("XIntro", Intro);
            Engine.AddScene("XMainScene", MainMenu);
            Engine.AddScene("xvr5", Xvr5);
            Engine.AddScene("Circuit", () => Circuit());
            Engine.AddScene("Menu3D", () => Menu3D());
            Engine.AddScene("Waves", () => Waves());
            Engine.AddScene("SandboxTitle", () => SandboxTitle());
            Engine.AddScene("CarConnector", CarConnector);
        }

        // scenes of the other parts, each in its own file
        static partial void Circuit();
        static partial void Menu3D();
        static partial void Waves();
        static partial void SandboxTitle();

        static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        static GameObject Obj(string name, Vector3 position, Transform parent = null)
        {
            GameObject go = Obj(name, parent);
            go.transform.localPosition = position;
            return go;
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            Text label = Obj(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A button object with its label as a child; a click runs onClick.</summary>
        static Button Click(string name, Transform parent, UnityAction onClick, string labelName = null)
        {
            Button button = Obj(name, parent).AddComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            if (labelName != null) Label(labelName, button.transform);
            return button;
        }

        /// <summary>The loader's part: the SceneConnector goes to its first level, here the scene that holds this loader.</summary>
        class MenuLoader : MonoBehaviour
        {
            void Start() => RALNEVAN.OneClickWeaponCreator.SceneConnector.Singleton.GoToLevelByIndex(Engine.ActiveScene);
        }
    }
}
