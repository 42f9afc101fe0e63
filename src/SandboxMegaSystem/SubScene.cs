/*
 * Streams a prefab around this object according to its distance from the main camera, using three
 * states. When the camera comes within loadingDistance it starts Resources.LoadAsync with the
 * prefab's name. Once that request is done it instantiates the assigned prefab as a child. When
 * the camera is at loadingDistance or beyond it destroys the instance and returns to notLoaded.
 * Start registers the sub-scene with SubSceneHandler.
 */
using UnityEngine;

namespace RALNEVAN.SandboxMegaSystem
{
	public class SubScene : MonoBehaviour
	{
		public GameObject subScenePrefab;
		public float loadingDistance = 500f;
		GameObject lastInstacie;
		ResourceRequest lastResourceRequest;

		enum LoadingState
		{
			notLoaded,
			loading,
			loaded
		}

		LoadingState loadingState;

		void Awake ()
		{
			// Two calls can move a nearby sub-scene from notLoaded to loading and, if the request
			// is already done, on to loaded before the first frame.
			Update ();
			Update ();
		}

		void Start ()
		{
			SubSceneHandler.Singleton.subSceneList.Add (this);
		}

		void Update ()
		{			
			float distance = Vector3.Distance (transform.position, Camera.main.transform.position);

			switch (loadingState) {
			case LoadingState.notLoaded: 
				{
					if (distance < loadingDistance) {
						// The request looks up an asset of the same name under Resources, but the
						// instance below is made from the assigned subScenePrefab.
						lastResourceRequest = Resources.LoadAsync (subScenePrefab.name);
						loadingState = LoadingState.loading;
					}
				}
				break;
			case LoadingState.loading: 
				{
					if (lastResourceRequest.isDone) {
						lastInstacie = Instantiate (subScenePrefab, transform.position, transform.rotation);
						lastInstacie.name = subScenePrefab.name;
						lastInstacie.transform.parent = transform;
						loadingState = LoadingState.loaded;
					}
				}
				break;
			case LoadingState.loaded: 
				{
					// Loading needs a distance below loadingDistance and unloading needs at least
					// that much; with 500, a camera at 499.9 keeps the instance and one at 500
					// removes it.
					if (Vector3.Distance (transform.position, Camera.main.transform.position) >= loadingDistance) {
						Destroy (lastInstacie);
						lastResourceRequest = null;
						loadingState = LoadingState.notLoaded;
					}
				}
				break;
			}
		}
	}
}
