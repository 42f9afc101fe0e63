// The game scene "xvr5": XSceneManager's VR and non-VR objects and gaze targets, the crosshair and the world limit.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Xvr5 builds the shared scene objects first and then calls each part's builder in a fixed
        /// order.
        /// </summary>
        static void Xvr5()
        {
            // The ground is 1 unit thick and centred at y = -0.5, so its top lies at y = 0, where
            // the parts place their props.
            GameObject ground = Obj("Ground", new Vector3(0, -0.5f, 0));
            ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);

            XSceneManager manager = Obj("XSceneManager").AddComponent<XSceneManager>();
            manager.XVRObject1 = Obj("XVRObject1");
            manager.XVRObject2 = Obj("XVRObject2");
            manager.XVRObject2.AddComponent<GazeInputModule>();
            manager.XNonVRObject1 = Obj("XNonVRObject1");
            Transform targets = Obj("XGazeTargets").transform;
            // This fills the public fields XGazeTarget1 to XGazeTarget21 by name, so the bound of
            // 21 has to match the fields XSceneManager declares.
            for (int i = 1; i <= 21; i++)
                typeof(XSceneManager).GetField("XGazeTarget" + i).SetValue(manager, Obj("XGazeTarget" + i, targets, false));

            GameObject head = Obj("Head", new Vector3(0, 1.7f, 0));
            XRotator crosshair = Obj("Crosshair").AddComponent<XRotator>();
            crosshair.head = head;
            // The crosshair target sits 2 units ahead of the head and moves with it as its child.
            crosshair.target = Obj("CrosshairTarget", new Vector3(0, 0, 2), head.transform);

            GameObject limit = Obj("WorldLimit", new Vector3(0, 0, 60));
            limit.AddComponent<MeshFilter>();
            // The renderer is switched off, so the limit works only as an invisible trigger 200
            // wide, 20 high and 4 deep.
            limit.AddComponent<MeshRenderer>().enabled = false;
            BoxCollider wall = limit.AddComponent<BoxCollider>();
            wall.isTrigger = true;
            wall.size = new Vector3(200, 20, 4);
            limit.AddComponent<XWorldLimit>();

            // the parts of the game, each in its own file (Xvr5.<Part>.cs)
            Xvr5Player();
            Xvr5Enemies();
            Xvr5Traffic();
            Xvr5Pedestrians();
            Xvr5Vehicles();
            Xvr5Missions();
            // Xvr5World runs after Xvr5Player because it finds "MainCharacter" by name and skips
            // the rig set-up when it is absent.
            Xvr5World();
        }

        /// <summary>
        /// A partial method that is never implemented is removed together with its call.
        /// </summary>
        static partial void Xvr5Player();
        static partial void Xvr5Enemies();
        static partial void Xvr5Traffic();
        static partial void Xvr5Pedestrians();
        static partial void Xvr5Vehicles();
        static partial void Xvr5Missions();
        static partial void Xvr5World();
    }
}
