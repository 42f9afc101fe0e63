/*
 * The scene's settings. The statics outlive the scene: PAUSE_MODE is the pause state, and the
 * menu sets DEFAULT_DETAIL_LEVEL and DIFFICULTY_MODE for the scenes that follow. The fields say
 * whether the scene is at night and which camera filters PostProcessHandler turns on; Awake makes
 * this configuration the Singleton.
 */
using UnityEngine;

namespace RALNEVAN.OneClickWeaponCreator
{
	public class GenericSceneConfiguration : MonoBehaviour
	{
		public enum Difficulty
		{
			easy,
			medium,
			hard
		}

		public static GenericSceneConfiguration Singleton = null;

		public static bool PAUSE_MODE = false;
		public static int DEFAULT_DETAIL_LEVEL = 1;
		public static Difficulty DIFFICULTY_MODE = Difficulty.medium;

		public bool NightScene = false;

		public bool DOFEnabled = false;
		public bool EdgeDetect = false;
		public bool SSAO = false;
		public bool SepiaTone = false;
		public bool FastBloom = false;
		public bool NoiseAndGrain = false;
		public bool GrayScale = false;

		void Awake()
		{
			Singleton = this;
		}
	}
}
