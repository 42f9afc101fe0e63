/*
 * Runs a four-step start menu (scene, detail level, difficulty, then an update-notes page) and
 * slides the menu camera sideways to the panel for the current step. Start finds the two 2D
 * navigation buttons, the notes text, the camera and the three default-highlighted 3D buttons by
 * name. HandleButton receives clicked buttons. It either changes menuState or stores the choice in
 * selectedLevel and GenericSceneConfiguration statics. Update turns menuState into a camera target
 * and button fading every frame. It also counts down the click throttle that HandleButton sets.
 */
using UnityEngine;

using RALNEVAN.Basics;
using RALNEVAN.Generic;
using RALNEVAN.SpecialInput;

using RALNEVAN.OneClickWeaponCreator;

namespace RALNEVAN.RFPSMP2
{
	public class MenuHandler : MonoBehaviour
	{
	
		/// <summary>
		/// Assigned in Start and never cleared in this class.
		/// </summary>
		public static MenuHandler Singleton = null;
		
		
		
		private MenuButton2D MenuButton_Back;
		private MenuButton2D MenuButton_Continue;
		
		
		/// <summary>
		/// The current selection of each button group. These fields also decide in Update whether
		/// Continue is shown for that step.
		/// </summary>
		private RALNEVAN.OneClickWeaponCreator.Button3D actualSelectedSceneButton;
		private RALNEVAN.OneClickWeaponCreator.Button3D actualDetailLevelButton;
		private RALNEVAN.OneClickWeaponCreator.Button3D actualDifficulySceneButton;
		
		/// <summary>
		/// The counter between selections.
		/// </summary>
		private float counterBetweenSelections;
		
		/// <summary>
		/// The text pack updates.
		/// </summary>
		private GenericText textPackUpdates;
		
		/// <summary>
		/// The menu camera.
		/// </summary>
		private Camera menuCamera;
		
		/// <summary>
		/// The camera base position.
		/// </summary>
		private Vector3 cameraBasePosition = Vector3.zero;
		
		/// <summary>
		/// The camera target.
		/// </summary>
		private Vector3 cameraTarget = Vector3.zero;
		
		/// <summary>
		/// The camera movement spline.
		/// </summary>
		private GenericSplineFunction cameraMovementSpline;
		
		/// <summary>
		/// The state of the menu.
		/// </summary>
		private MenuState menuState;
		
		/// <summary>
		/// The index of the scene
		/// </summary>
		private int selectedLevel = 2;
		
		
		/// <summary>
		/// The value order is the Continue order; Update places each step 120 units further along
		/// x.
		/// </summary>
		private enum MenuState
		{
			selectingSceneLevel = 0,
			selectingDetailLevel = 1,
			selectingDifficulty = 2,
			showingPackUpdates = 3
		};
		
	
		
		void Start ()
		{
			Singleton = this;
			
			MenuButton_Back = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "MenuButton_Back").gameObject.GetComponent<MenuButton2D>();
			// Both navigation buttons start fully faded; Update then drives them through
			// SetFadingByExternal.
			MenuButton_Back.fading = 0f;
			
			MenuButton_Continue = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "MenuButton_Continue").gameObject.GetComponent<MenuButton2D>();
			MenuButton_Continue.fading = 0f;
			
			textPackUpdates = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "TextPackUpdates").GetComponent<GenericText>();
			
			
			////////////CAMERA
			
			menuCamera = RALNEVAN.Basics.BasicFunctions.GetTransformInChildsByName(transform, "MenuCamera").gameObject.GetComponent<Camera>();
			
			// Captured once; every camera target is an offset from this position.
			cameraBasePosition = menuCamera.transform.position;
			cameraTarget = cameraBasePosition;
			
			cameraMovementSpline = new GenericSplineFunction();
			
			// The spline is seeded with two copies of the base position, so the first Update has a
			// valid path before any state change.
			cameraMovementSpline.AddPoint(cameraBasePosition);
			cameraMovementSpline.AddPoint(cameraBasePosition,true);
			
			cameraMovementSpline.ForceEnd();
			
			///////////////
			
			actualSelectedSceneButton = GameObject.Find("MenuButton_SelectedScene_1").GetComponent<MenuButton3D>();
			// Scene button suffix N selects level N + 1, so button _1 matches the initial
			// selectedLevel of 2.
			actualSelectedSceneButton.selected = true;
			
			// The highlighted detail button is picked by the currently stored detail level, so the
			// highlight matches the setting.
			actualDetailLevelButton = GameObject.Find("MenuButton_DetailLevel_"+GenericSceneConfiguration.DEFAULT_DETAIL_LEVEL).GetComponent<MenuButton3D>();
			actualDetailLevelButton.selected = true;
			
			actualDifficulySceneButton = GameObject.Find("MenuButton_DifficultyMedium").GetComponent<MenuButton3D>();
			actualDifficulySceneButton.selected = true;
		}
		
		/// <summary>
		/// Set the actual detial level button.
		/// </summary>
		/// <param name="button">Button.</param>
		private void SetActualDetailLevelButton(GenericButton button)
		{
			// The previous button is Reset before being replaced, keeping one selection per group.
			if(actualDetailLevelButton)
			{
				actualDetailLevelButton.Reset();
			}
			
			// The "as" cast yields null for a non-Button3D button, which hides Continue on this
			// step in Update.
			actualDetailLevelButton = button as Button3D; 
		}
		
		/// <summary>
		/// Sets the actual selected scene button.
		/// </summary>
		/// <param name="button">Button.</param>
		private void SetActualSelectedSceneButton(GenericButton button)
		{
			if(actualSelectedSceneButton)
			{
				actualSelectedSceneButton.Reset();
			}
			
			actualSelectedSceneButton = button as Button3D; 
		}
		
		/// <summary>
		/// Sets the selected difficulty button.
		/// </summary>
		/// <param name="button">Button.</param>
		private void SetActualSelectedDifficultyButton(GenericButton button)
		{
			if(actualDifficulySceneButton)
			{
				actualDifficulySceneButton.Reset();
			}
			
			actualDifficulySceneButton = button as Button3D; 
		}
		
		/// <summary>
		/// Handles the clicked button.
		/// </summary>
		/// <param name="button">Button.</param>
		/// <returns>False when the click came within the quarter second after the last one and was ignored.</returns>
		public bool HandleButton(GenericButton button)
		{
			// A click is accepted only after the 0.25 s counter has run out; Update counts it down
			// and clamps it at 0.
			if(counterBetweenSelections <= 0f)
			{
				counterBetweenSelections = 0.25f;
				
				// Dispatch is by GameObject name, with exact matches for navigation and ordinal
				// prefix matches for choices.
				if(button.name == "MenuButton_Continue")
				{
					if(menuState == MenuState.selectingSceneLevel)
					{
						menuState = MenuState.selectingDetailLevel;
					}
					else
					if(menuState == MenuState.selectingDetailLevel)
					{
						menuState = MenuState.selectingDifficulty;
					}
					else
					if(menuState == MenuState.selectingDifficulty)
					{
						menuState = MenuState.showingPackUpdates;
					}
					else
					if(menuState == MenuState.showingPackUpdates)
					{
						// On the last step, Continue loads selectedLevel instead of advancing, and
						// menuState stays unchanged.
						if(SceneConnector.Singleton)
						{
							SceneConnector.Singleton.GoToLevelByIndex(selectedLevel);
						}
						else
						{
							Debug.Log("NOTE -> Singleton not defined, please read _README (IMPORTANT!!!!).txt inside _Documentation to correctly configure all");
						}
					}
					else
					{
						menuState = MenuState.selectingDetailLevel;
					}
				}
				else
				if(button.name == "MenuButton_Back")
				{
					if(menuState == MenuState.selectingDetailLevel)
					{
						menuState = MenuState.selectingSceneLevel;
					}
					else
					if(menuState == MenuState.selectingDifficulty)
					{
						menuState = MenuState.selectingDetailLevel;
					}
					else
					if(menuState == MenuState.showingPackUpdates)
					{
						menuState = MenuState.selectingDifficulty;
					}
					else
					{
						menuState = MenuState.selectingSceneLevel;
					}
				}
				else
				if(button.name.StartsWith("MenuButton_DetailLevel_", System.StringComparison.Ordinal))
				{
					SetActualDetailLevelButton(button);
					
					// For example, "MenuButton_DetailLevel_3" leaves "3" after the prefix and
					// stores 3. A non-numeric suffix makes int.Parse throw a FormatException.
					int num = int.Parse(button.name.Substring("MenuButton_DetailLevel_".Length,(button.name.Length - "MenuButton_DetailLevel_".Length)));
					GenericSceneConfiguration.DEFAULT_DETAIL_LEVEL = num;
				}
				else
				if(button.name.StartsWith("MenuButton_SelectedScene_", System.StringComparison.Ordinal))
				{
					SetActualSelectedSceneButton(button);
					
					int num = int.Parse(button.name.Substring("MenuButton_SelectedScene_".Length,(button.name.Length - "MenuButton_SelectedScene_".Length)));
					
					// For example, "MenuButton_SelectedScene_0" gives level 1, the index later
					// passed to GoToLevelByIndex.
					selectedLevel = num + 1;
				}
				else
				if(button.name.StartsWith("MenuButton_Difficulty", System.StringComparison.Ordinal))
				{
					SetActualSelectedDifficultyButton(button);
					
					// The prefix has no trailing underscore, so "MenuButton_DifficultyHard" leaves
					// "Hard".
					string selectedDifficulty = button.name.Substring("MenuButton_Difficulty".Length,(button.name.Length - "MenuButton_Difficulty".Length));
					
					if(selectedDifficulty == "Easy")
					{
						GenericSceneConfiguration.DIFFICULTY_MODE = GenericSceneConfiguration.Difficulty.easy;
					}
					else
					if(selectedDifficulty == "Medium")
					{
						GenericSceneConfiguration.DIFFICULTY_MODE = GenericSceneConfiguration.Difficulty.medium;
					}
					else
					if(selectedDifficulty == "Hard")
					{
						GenericSceneConfiguration.DIFFICULTY_MODE = GenericSceneConfiguration.Difficulty.hard;
					}
					else
					{
						Debug.Log("NOTE -> selectedDifficulty not defined: "+selectedDifficulty);
					}
				}
				else
				{
					Debug.Log("NOTE -> Menu button undefined: "+button.name);
				}
				
				// The method returns true even for unrecognised names, because the throttle
				// counter was already set.
				return true;
			}
			
			return false;
		}
		
		
		void Update ()
		{
			// The cursor is forced visible and unlocked every frame, overriding any other script
			// that locks it.
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			
			switch(menuState)
			{
			case MenuState.selectingSceneLevel:
				cameraTarget = cameraBasePosition;
				break;
				
			case MenuState.selectingDetailLevel:
				// Each step sits 120 units further along x; showingPackUpdates, for example,
				// targets base + (360, 0, 0).
				cameraTarget = cameraBasePosition + new Vector3(120,0,0);
				break;
				
			case MenuState.selectingDifficulty:
				cameraTarget = cameraBasePosition + new Vector3(240,0,0);
				break;
				
			case MenuState.showingPackUpdates:
				cameraTarget = cameraBasePosition + new Vector3(360,0,0);
				break;
			}
			
			
			
			// Back is visible on every step except the first.
			MenuButton_Back.SetFadingByExternal((menuState == MenuState.selectingDetailLevel)||
			                                    (menuState == MenuState.selectingDifficulty)||
			                                    (menuState == MenuState.showingPackUpdates));
			
			// Continue appears only once the current step's group has a selection, and always on
			// the notes page.
			MenuButton_Continue.SetFadingByExternal(((menuState == MenuState.selectingSceneLevel)&&(actualSelectedSceneButton))||
			                                        ((menuState == MenuState.selectingDetailLevel)&&(actualDetailLevelButton))||
                                                    ((menuState == MenuState.selectingDifficulty)&&(actualDifficulySceneButton))||
			                                        (menuState == MenuState.showingPackUpdates));
			
			
			
			// While the camera is away from its target, the spline is rebuilt each frame from the
			// current position to the target, so a state change mid-move redirects it smoothly.
			if(menuCamera.transform.position != cameraTarget)
			{
				cameraMovementSpline.Clear();
				cameraMovementSpline.AddPoint(menuCamera.transform.position);
				cameraMovementSpline.AddPoint(cameraTarget,true);
				cameraMovementSpline.Restart ();
			}
			
			// The step of 10000 × deltaTime is scaled by frame time, so the spline advances at the
			// same rate regardless of frame rate.
			cameraMovementSpline.UpdateUntilEnd(10000f * Time.deltaTime);
			menuCamera.transform.position = cameraMovementSpline.GetActualPoint();
			
			counterBetweenSelections -= Time.deltaTime;
			
			// Clamping at 0 stops the counter from sinking further negative while idle;
			// HandleButton only needs it to be 0 or below.
			if(counterBetweenSelections <= 0f)
			{
				counterBetweenSelections = 0f;
			}
			
			
			
			
			// The text settings and content are reassigned every frame rather than once in Start.
			textPackUpdates.textMesh.alignment = TextAlignment.Left;
			textPackUpdates.textMesh.anchor = TextAnchor.LowerCenter;
			textPackUpdates.textMesh.fontSize = 180;
			
			textPackUpdates.baseText = "Version " + BasicDefines.VERSION;
			textPackUpdates.baseText += "\nIn the next updates you will find:\n";
			textPackUpdates.baseText += "\n      - More vehicles (including air and sea)";
			textPackUpdates.baseText += "\n      - New scenes, decoys and traps";
			textPackUpdates.baseText += "\n      - Gameplay improvements";
			textPackUpdates.baseText += "\n      - Better sounds and particles";
			textPackUpdates.baseText += "\n      - More weapons (grenades, sniper rifle and more)";
		
		
		
			
		}
		
	}
}
