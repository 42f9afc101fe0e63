// The intro (first-run language choice) and the main menu: the panels, texts and buttons XIntroMechanism and XVRMainMenu use.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the intro and main menu scenes as object trees under a "Canvas". Each scene adds
        /// its menu component and hands it panels made by Obj, where only XMainPanel starts active.
        /// The panels are filled with Text labels and Buttons made by Label and Click. Each
        /// button's onClick is wired to a method of that component, so a typed "click &lt;name&gt;"
        /// runs the handler directly. The language list drives the intro, with one button per
        /// entry.
        /// </summary>
        static readonly string[] languages = { "English", "Spanish", "Chinese", "Russian", "German", "Romanian", "Portuguese", "Arabic", "Hindi" };

        static void Intro()
        {
            Transform canvas = Obj("Canvas").transform;
            XIntroMechanism intro = Obj("XIntroMechanism").AddComponent<XIntroMechanism>();
            intro.XMainPanel = Obj("XMainPanel", canvas);
            // Passing false creates the panel inactive, so at the first frame only XMainPanel and
            // its children are active.
            intro.XLoadingPanel = Obj("XLoadingPanel", canvas, false);
            Transform panel = intro.XMainPanel.transform;
            Label("XLanguagePanelTitleText", panel);
            Label("XSelectedLanguageText", panel);
            foreach (string language in languages)
                Click("X" + language + "Button", panel, () => intro.SendMessage("X" + language + "Button"), "X" + language + "Text");
            Click("XOKContinueButton", panel, intro.XOKContinue, "XLanguagePanelBackButtonText");
            Label("XLoadingText", intro.XLoadingPanel.transform);
        }

        static void MainMenu()
        {
            Transform canvas = Obj("Canvas").transform;
            XVRMainMenu menu = Obj("XVRMainMenu").AddComponent<XVRMainMenu>();
            menu.XMainPanel = Obj("XMainPanel", canvas);
            menu.XOptionsPanel = Obj("XOptionsPanel", canvas, false);
            menu.XGraphicsPanel = Obj("XGraphicsPanel", canvas, false);
            menu.XControlPanel = Obj("XControlPanel", canvas, false);
            menu.XSelectScenePanel = Obj("XSelectScenePanel", canvas, false);
            menu.XLoadingPanel = Obj("XLoadingPanel", canvas, false);

            Transform main = menu.XMainPanel.transform;
            Label("XWelcomeText", main);
            Click("XStartButton", main, menu.XStart, "XStartText");
            Click("XPlayButton", main, menu.XStart1);
            Click("XOptionsButton", main, menu.XOptions, "XOptionsButtonText");
            // A null action adds no listener, so this button and the Audio button exist with their
            // labels but run nothing when clicked.
            Click("XMoreGamesButton", main, null, "XMoreGamesButtonText");
            Click("XExitButton", main, menu.XQuit, "XExitButtonText");

            Transform options = menu.XOptionsPanel.transform;
            Label("XOptionsPanelTitle", options);
            Click("XBackToMainMenuButton", options, menu.XBackToMainMenu, "XBackToMainPanelText");
            Click("XGraphicsButton", options, menu.XGraphicsButton, "XGraphicsButtonText");
            Click("XAudioButton", options, null, "XAudioButtonText");

            Transform graphics = menu.XGraphicsPanel.transform;
            Label("XGraphicsTitleText", graphics);
            Click("XQuality1Button", graphics, menu.XQuality1, "XBasic");
            Click("XQuality2Button", graphics, menu.XQuality2, "XFast");
            Click("XQuality3Button", graphics, menu.XQuality3, "XSimple");
            Click("XQuality4Button", graphics, menu.XQuality4, "XGood");
            Click("XQuality5Button", graphics, menu.XQuality5, "XBetter");
            Click("XQuality6Button", graphics, menu.XQuality6, "XExtreme");
            Click("XBackToOptionsButton", graphics, menu.XBackToOptionsPanel, "XBackToOptionsText");

            Transform control = menu.XControlPanel.transform;
            Label("XSelectControllerText", control);
            Click("XVRGazeButton", control, menu.XVRControlGaze, "XVRCardBoardText");
            Click("XVRJoyButton", control, menu.XVRControlJoy, "XVRJoystickText");
            Click("XNONVRButton", control, menu.XNONVRControl, "XTouchScreenText");
            // The menu is given the label's GameObject, not its Text component.
            menu.XVRModeDescriptionText = Label("XVRModeDescriptionText", control).gameObject;
            Click("XBackToMainMenuFromControlButton", control, menu.XBackToMainMenuFromControl, "XBackButtonText");
            menu.XVRModeContinueButton = Click("XVRModeContinueButton", control, menu.XVRModeContinue, "XContinueButtonText").gameObject;
            // The button is hidden only after its listener is wired. While it is inactive,
            // GameObject.Find in the click command does not find it, so "click
            // XVRModeContinueButton" prints "no button".
            menu.XVRModeContinueButton.SetActive(false);

            Label("XLoadingText", menu.XLoadingPanel.transform);
        }
    }
}
