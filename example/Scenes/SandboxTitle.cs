// The sandbox title scene: SimpleMenuHandler and the weapon pack's SceneConnector with its LoadingBG. The connector
// starts at its menu slot (build index 1), so the loader (Scenes.cs) sends it back to this title once, which then
// stays until "PlayTheGameButton" sends it to build index 2 (xvr5).
using UnityEngine;
using RALNEVAN.OneClickWeaponCreator;
using RALNEVAN.SandboxMegaSystem;

namespace Example
{
    public static partial class Scenes
    {
        static partial void SandboxTitle()
        {
            if (!SceneConnector.Singleton)
            {
                GameObject connector = Obj("SceneConnector");
                connector.AddComponent<AudioSource>();
                connector.AddComponent<SceneConnector>();
                Fadeable loading = Obj("LoadingBG", connector.transform).AddComponent<Fadeable>();
                loading.fading = 0;
                Label("LoadingBGText", loading.transform, "LOADING");
                connector.AddComponent<MenuLoader>();
            }

            Transform canvas = Obj("Canvas").transform;
            Label("SandboxTitleText", canvas, "SANDBOX");
            Label("SandboxPlayText", canvas, "PRESS PlayTheGameButton");
            Obj("SimpleMenuHandler").AddComponent<SimpleMenuHandler>();
        }
    }
}
