/*
 * Represents a world object on the minimap as a UI Image. Start builds a hidden image under the
 * minimap handler's indicator rect and adds this component to the handler's indicatorList. From
 * then on the handler drives the indicator: UpdateIndicator asks it to place the image, and
 * ShowIndicator and HideIndicator switch the image on and off. OnDestroy removes the indicator
 * from the handler and destroys the image object, so the UI element does not outlive this
 * component.
 */
using UnityEngine;
using RALNEVAN.Generic;
using UnityEngine.UI;

namespace RALNEVAN.RFPSMP2
{
	public class MiniMapIndicator : GenericIndicator
	{
		public Sprite indicatorTexture;
		public float indicatorSize = 22;
		MiniMapHandler miniMapHandler;
		Image indicatorImage;

		void Start ()
		{
			if (!indicatorTexture) 
			{
				Debug.Log ("WARNING: There is no indicator texture");
			}

			GameObject newIndicator = new GameObject ("Indicator");
			newIndicator.AddComponent<Image> ();

			miniMapHandler = MiniMapHandler.Singleton;
			// Without a minimap handler there is nowhere to parent the image, so the new image
			// object and this indicator's GameObject are both destroyed.
			if (!miniMapHandler) {
				Destroy (newIndicator);
				Destroy (gameObject);
				return;
			}

			newIndicator.transform.SetParent (miniMapHandler.IndicatorsHandler.ActualRect);
			indicatorImage = newIndicator.GetComponent<Image> ();

			indicatorImage.sprite = indicatorTexture;
			indicatorImage.rectTransform.localPosition = Vector3.zero;
			indicatorImage.rectTransform.localScale = Vector3.one;
			indicatorImage.rectTransform.sizeDelta = new Vector2 (indicatorSize, indicatorSize);
			// The image starts hidden and only appears once ShowIndicator is called.
			indicatorImage.gameObject.SetActive (false);

			miniMapHandler = MiniMapHandler.Singleton;
			if (!miniMapHandler) {
				return;
			}
			miniMapHandler.indicatorList.Add (this);
		}

		public Image Indicator {
			get {
				return indicatorImage;
			}
		}

		public void UpdateIndicator ()
		{
			MiniMapHandler.Singleton.UpdateIndicator (this);
			// This runs after the handler has placed the image and resets its world rotation to
			// identity.
			indicatorImage.rectTransform.rotation = Quaternion.identity;
		}

		void OnDestroy ()
		{
			if (miniMapHandler) {
				miniMapHandler.RemoveIndicator (this);
			}
			if (indicatorImage) {
				Destroy (indicatorImage.gameObject);
			}
		}

		public void ShowIndicator ()
		{
			indicatorImage.gameObject.SetActive (true);
		}

		public Vector3 GetIndicatorPosition ()
		{					
			return gameObject.transform.position;
		}

		public void SetIndicatorLocalPosition (Vector3 pos)
		{
			// The position is local to the indicator rect set as the parent in Start.
			indicatorImage.rectTransform.localPosition = pos;
		}

		public void HideIndicator (string zone)
		{
			indicatorImage.gameObject.SetActive (false);
		}

		public bool IsIndicatorVisible ()
		{
			return indicatorImage.gameObject.activeSelf;
		}
	}
}
