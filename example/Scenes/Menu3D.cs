// The 3D menu (RFPSMP2's MenuHandler): pages of MenuButton3D cubes 120 apart along x (scene, detail level,
// difficulty, version notes) seen by the MenuCamera, and the MenuButton2D Back / Continue on the screen.
// The weapon pack's SceneConnector loads the chosen level; it starts at build index 1, so the loader (Scenes.cs)
// sends it back to this scene once, as the product's loader scene would.
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.RFPSMP2;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Menu3D()
        {
            if (!SceneConnector.Singleton)
            {
                GameObject connector = Obj("SceneConnector");
                connector.AddComponent<AudioSource>().clip = new AudioClip("Click", 0.1f);
                connector.AddComponent<SceneConnector>();
                Obj("LoadingBG", connector.transform).AddComponent<Fadeable>();
                connector.AddComponent<MenuLoader>();
            }

            Transform menu = Obj("MenuHandler").transform;
            Camera camera = Obj("MenuCamera", new Vector3(0, 0, -10), menu).AddComponent<Camera>();
            camera.tag = "MainCamera";
            ScreenButton("MenuButton_Back", new Vector3(0.1f, 0.1f, 0), menu);
            ScreenButton("MenuButton_Continue", new Vector3(0.9f, 0.1f, 0), menu);
            GameObject notes = Obj("TextPackUpdates", new Vector3(360, 0, 0), menu);
            notes.AddComponent<TextMesh>();
            notes.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            notes.AddComponent<GenericText>();
            menu.gameObject.AddComponent<MenuHandler>();

            Transform pages = Obj("MenuPages").transform;
            for (int i = 1; i <= 5; i++) PageButton("MenuButton_SelectedScene_" + i, 0, i - 1, pages, Engine.BuildList[i + 1]);
            for (int i = 0; i <= 2; i++) PageButton("MenuButton_DetailLevel_" + i, 120, i, pages, "DETAIL " + i);
            string[] difficulties = { "Easy", "Medium", "Hard" };
            for (int i = 0; i < 3; i++) PageButton("MenuButton_Difficulty" + difficulties[i], 240, i, pages, difficulties[i].ToUpper());
        }

        static void ScreenButton(string name, Vector3 screenPosition, Transform parent)
        {
            GameObject button = Obj(name, screenPosition, parent);
            button.transform.localScale = new Vector3(0.15f, 0.1f, 1);
            button.AddComponent<MenuButton2D>();
        }

        static void PageButton(string name, float page, int slot, Transform parent, string label)
        {
            GameObject button = GameObject.CreatePrimitive(PrimitiveType.Cube);
            button.name = name;
            button.transform.SetParent(parent, false);
            button.transform.localPosition = new Vector3(page - 5 + 2.5f * slot, 0, 0);
            button.AddComponent<MenuButton3D>();
            Obj(name + "_Label", new Vector3(0, -1.5f, 0), button.transform).AddComponent<TextMesh>().text = label;
        }
    }
}
