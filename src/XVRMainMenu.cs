/*
 * Runs a menu scene as a set of panels, where each button handler hides one panel, shows another
 * and then rewrites that panel's labels in the language stored under the "XOptionsLanguage" player
 * preference. Every relabel method reads that preference afresh, switches over nine language names
 * and writes into Text components it looks up by object name, so a panel has to be active before
 * its relabel call. Choosing a controller mode stores it both in the XControllerMode field and in
 * player preferences. The mode description is built from the field, while the continue handler
 * reads the preference before it shows the loading panel and loads the "xvr5" scene. The quality
 * buttons set engine quality indices 0 to 5.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and the empty Update are the only engine messages here. Every other entry point is a
/// public parameterless method, the shape that a UI Button's click event can invoke.
/// </summary>
public class XVRMainMenu : MonoBehaviour {
	
	// Panels
	public GameObject XMainPanel;
	/// <summary>
	/// The panel references are assigned in the inspector and toggled directly with SetActive, so a
	/// handler throws when the panel it touches is left unassigned.
	/// </summary>
	public GameObject XOptionsPanel;
	/// <summary>
	/// The loading panel is only ever switched on in this class, just before a scene load, and is
	/// never hidden again.
	/// </summary>
	public GameObject XLoadingPanel;
	public GameObject XSelectScenePanel;
	/// <summary>
	/// The graphics panel is shown by XGraphicsButton and hidden by XBackToOptionsPanel, each time
	/// paired with the opposite change to the options panel.
	/// </summary>
	public GameObject XGraphicsPanel;
	/// <summary>
	/// The control panel is shown by XStart and hidden either by XBackToMainMenuFromControl or by
	/// XVRModeContinue when the mode is recognised.
	/// </summary>
	public GameObject XControlPanel;

	// VR Mode Continue
	public GameObject XVRModeContinueButton;
	/// <summary>
	/// XUpdateXVRModePanel writes through this reference with no name lookup.
	/// XUpdateControllerPanel instead finds an object by the name XVRModeDescriptionText.
	/// </summary>
	public GameObject XVRModeDescriptionText;

	// Vars
	public string XControllerMode;
	/// <summary>
	/// This caches the language preference. Each relabel method overwrites it from PlayerPrefs
	/// before switching, so assigning it from elsewhere does not steer the labels, and nothing in
	/// this class writes the preference.
	/// </summary>
	public string XOptionsLanguage;
	
	// Update MainPanel
	public void XUpdateMainPanel(){
		// Relabels the five main-panel texts and is called from Start, so those text objects must
		// be active when the scene starts. GameObject.Find skips inactive objects, and a null
		// result makes the chained GetComponent throw, which leaves every later label in the case
		// unchanged.
		XOptionsLanguage = PlayerPrefs.GetString("XOptionsLanguage");
		// Matching is exact and case-sensitive, so any stored value outside the nine names falls
		// through to default, including a case variant such as "english".
		switch (XOptionsLanguage) {

		case "English":
			// Each assignment is a fresh search of the scene by name, so the scene objects must
			// keep exactly these names or they stop being found.
			GameObject.Find("XStartText").GetComponent<Text>().text = "START";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "OPTIONS";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "EXIT";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "MORE GAMES";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "WELCOME!";
			break;

		case "Spanish":
			GameObject.Find("XStartText").GetComponent<Text>().text = "JUGAR";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "OPCIONES";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "SALIR";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "MÁS JUEGOS";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "BIENVENIDO!";
			break;

		case "Chinese":
			GameObject.Find("XStartText").GetComponent<Text>().text = "玩";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "游戏选项";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "出 口";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "获得更多的免费游戏";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "欢迎";
			break;

		case "Russian":
			GameObject.Find("XStartText").GetComponent<Text>().text = "ИГРАТЬ";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "ВАРИАНТЫИГРЫ";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "ВЫХОД";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "БОЛЬШЕ ИГР";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "ЗДРАВСТВУЙТЕ!";
			break;
			
		case "German":
			GameObject.Find("XStartText").GetComponent<Text>().text = "ABSPIELEN";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "OPTIONEN";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "AUSGANG";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "MEHR SPIELE";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "WILLKOMMEN!";
			break;
			
		case "Romanian":
			GameObject.Find("XStartText").GetComponent<Text>().text = "START";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "OPTIUNI";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "IESIRE";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "ALTE JOCURI";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "BINE AI VENIT!";
			break;
			
		case "Portuguese":
			GameObject.Find("XStartText").GetComponent<Text>().text = "COMEÇAR";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "OPÇÕES";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "SAÍDA";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "MAIS JOGOS";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "BEM VINDA!";
			break;
			
		case "Arabic":
			GameObject.Find("XStartText").GetComponent<Text>().text = "بداية";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "خيارات";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "ىخرج";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "المزيد من الألعاب";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "أهلا بك!";
			break;
			
		case "Hindi":
			GameObject.Find("XStartText").GetComponent<Text>().text = "प्रारंभ";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "विकल्प";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "बाहर जाएं";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "और खेल";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "स्वागत हे!";
			break;
			
			//default
		default:
			// The fallback matches the English case except for the spaced exit label.
			GameObject.Find("XStartText").GetComponent<Text>().text = "START";
			GameObject.Find("XOptionsButtonText").GetComponent<Text>().text = "OPTIONS";
			GameObject.Find("XExitButtonText").GetComponent<Text>().text = "E X I T";
			GameObject.Find("XMoreGamesButtonText").GetComponent<Text>().text = "MORE GAMES";
			GameObject.Find("XWelcomeText").GetComponent<Text>().text = "WELCOME!";
			break;
		}
	}


	/// <summary>
	/// Relabels the controller-selection panel. XStart activates the control panel before calling
	/// this, and each of the three mode handlers calls it again after a choice, so the labels
	/// follow the current language every time.
	/// </summary>
	public void XUpdateControllerPanel(){


		// The language is read from PlayerPrefs again instead of trusting the field, so a
		// preference changed since the last relabel is picked up.
		XOptionsLanguage = PlayerPrefs.GetString("XOptionsLanguage");
				switch (XOptionsLanguage) {
						//English
				case "English":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "SELECT CONTROLLER";
						// When the object found here is the one the XVRModeDescriptionText field
						// references, this generic note is overwritten straight away by
						// XUpdateXVRModePanel whenever XControllerMode holds one of the three mode
						// values. That happens because every caller runs that method right after
						// this one.
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "\nVR MODE REQUIRES GOOGLE CARDBOARD VR GLASSES OR SIMILAR!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "VR CARDBOARD";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "VR + JOYSTICK";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "TOUCHSCREEN";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< BACK";
						// Find returns only active objects, and the continue text may be inactive
						// until a mode handler switches XVRModeContinueButton on. The existence
						// check skips that one label instead of throwing, so the other labels are
						// still set.
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "CONTINUE";}
						break;
						//Spanish
				case "Spanish":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "ELEGIR CONTROL";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "PARA LOS MODOS VR SE NECESITAN GAFAS CARDBOARD VR O SIMILARES!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "VR CARDBOARD";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "VR + JOYSTICK";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "MODO SIN VR";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< ATRÁS";
						// Every case, including default, guards the continue text this way; it is
						// the only optional label on this panel.
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "CONTINUAR";}

						break;

						//Chineese
				case "Chinese":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "选择控制器";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "VR 模式需要 GOOGLE CARDBOARD VR 眼镜或类似！";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "虚拟现实";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "虚拟现实+操纵杆";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "触摸屏";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< 背部";
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "继续";}

						break;

						//Russian
				case "Russian":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "ВЫБЕРИТЕ КОНТРОЛЛЕР";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "VR MODE ТРЕБУЕТСЯ КАРТОНА GOOGLE VR ОЧКИ ИЛИ ПОДОБНЫЕ!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "VR CARDBOARD";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "VR + JOYSTICK";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "СЕНСОРНЫЙ ЭКРАН";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< назад";
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "ПРОДОЛЖАТЬ";}

						break;
						//German
				case "German":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "Controller wählen";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "VR-MODUS ERFORDERT GOOGLE CARDBOARD VR GLÄSER ODER ÄHNLICH!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "VR CARDBOARD";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "VR + JOYSTICK";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "KEIN VR-MODUS";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< ZURÜCK";
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "FORTSETZEN";}

						break;
						//Romanian
				case "Romanian":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "ALEGE VIZUALIZARE";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "\nMODURILE VR NECESITA OCHELARI CARDBOARD VR SAU SIMILARI!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "VR CARDBOARD";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "VR + JOYSTICK";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "MOD FARA VR";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< ÎNAPOI";
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "CONTINUA";}

						break;
						
						//Portuguese
				case "Portuguese":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "SELECIONAR CONTROLADOR";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "O MODO VR REQUER O GOOGLE CARDBOARD VR GLASSES OR SIMILAR!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "VR CARDBOARD";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "VR + JOYSTICK";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "NÃO MODO VR";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< DE VOLTA";
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "CONTINUAR";}

						break;
						
						//Arabic
				case "Arabic":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "اختر التحكم";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "يتطلب وضع vr نظارات google cardboard vr أو ما شابهها!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "الواقع الافتراضي";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = " + عصا التحكم";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "بلا نظارات";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< خلف";
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "استمر";}

						break;
						
						//Hindi
				case "Hindi":
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "चयन नियंत्रक";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "वीआर मोड के लिए Google कार्डबोर्ड वीआर चश्मा या इसी तरह की आवश्यकता है!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "आभासी वास्तविकता";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "वीआर + जॉयस्टिक";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "कोई चश्मा नहीं";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< वापस";
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "जारी रहना";}

						break;


						//default
				default:
						// The fallback repeats the English strings exactly.
						GameObject.Find("XSelectControllerText").GetComponent<Text>().text = "SELECT CONTROLLER";
						GameObject.Find("XVRModeDescriptionText").GetComponent<Text>().text = "\nVR MODE REQUIRES GOOGLE CARDBOARD VR GLASSES OR SIMILAR!";
						GameObject.Find("XVRCardBoardText").GetComponent<Text>().text = "VR CARDBOARD";
						GameObject.Find("XVRJoystickText").GetComponent<Text>().text = "VR + JOYSTICK";
						GameObject.Find("XTouchScreenText").GetComponent<Text>().text = "TOUCHSCREEN";
						GameObject.Find("XBackButtonText").GetComponent<Text>().text = "<< BACK";
						if(GameObject.Find("XContinueButtonText")){
						GameObject.Find("XContinueButtonText").GetComponent<Text>().text = "CONTINUE";}

						break;
				}
	}

	 
	
	/// <summary>
	/// Relabels the six quality buttons and the back button. In the numbered sets, the digits 1 to
	/// 6 follow the same numbering as XQuality1 to XQuality6, which apply quality indices 0 to 5.
	/// </summary>
	public void XUpdateGraphicsPanel(){
		

		XOptionsLanguage = PlayerPrefs.GetString("XOptionsLanguage");
		// In this class, this method is called only from XGraphicsButton, after the graphics panel
		// has been switched on, because its labels are found by name.
		switch (XOptionsLanguage) {
			//English
		case "English":
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "GRAPHICS";
			GameObject.Find("XBasic").GetComponent<Text>().text = "1 BASIC";
			GameObject.Find("XFast").GetComponent<Text>().text = "2 FAST";
			GameObject.Find("XSimple").GetComponent<Text>().text = "3 SIMPLE";
			GameObject.Find("XGood").GetComponent<Text>().text = "4 GOOD";
			GameObject.Find("XBetter").GetComponent<Text>().text = "5 BETTER";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "6 EXTREME";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< BACK";
			break;
			//Spanish
		case "Spanish":
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "GRAFICOS";
			GameObject.Find("XBasic").GetComponent<Text>().text = "1 BASICO";
			GameObject.Find("XFast").GetComponent<Text>().text = "2 RAPIDO";
			GameObject.Find("XSimple").GetComponent<Text>().text = "3 SIMPLE";
			GameObject.Find("XGood").GetComponent<Text>().text = "4 BUENO";
			GameObject.Find("XBetter").GetComponent<Text>().text = "5 MEJOR";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "6 EXTREMO";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< ATRÁS";
			break;
			
			//Chineese
		case "Chinese":
			// The Chinese, Russian, Arabic and Hindi sets drop the leading digits, and so does the
			// fallback; the other four languages and English keep them.
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "图像质量";
			GameObject.Find("XBasic").GetComponent<Text>().text = "基本";
			GameObject.Find("XFast").GetComponent<Text>().text = "快速";
			GameObject.Find("XSimple").GetComponent<Text>().text = "简单";
			GameObject.Find("XGood").GetComponent<Text>().text = "好";
			GameObject.Find("XBetter").GetComponent<Text>().text = "更好";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "极端";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< 背部";
			break;
			
			//Russian
		case "Russian":
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "ГРАФИКА";
			GameObject.Find("XBasic").GetComponent<Text>().text = "основной";
			GameObject.Find("XFast").GetComponent<Text>().text = "быстро";
			GameObject.Find("XSimple").GetComponent<Text>().text = "просто";
			GameObject.Find("XGood").GetComponent<Text>().text = "хорошо";
			GameObject.Find("XBetter").GetComponent<Text>().text = "лучше";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "экстремальный";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< назад";
			break;
			//German
		case "German":
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "GRAFIK";
			GameObject.Find("XBasic").GetComponent<Text>().text = "1 BASIC";
			GameObject.Find("XFast").GetComponent<Text>().text = "2 SCHNELL";
			GameObject.Find("XSimple").GetComponent<Text>().text = "3 EINFACH";
			GameObject.Find("XGood").GetComponent<Text>().text = "4 GUT";
			GameObject.Find("XBetter").GetComponent<Text>().text = "5 BESSER";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "6 EXTREM";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< ZURÜCK";
			break;
			//Romanian
		case "Romanian":
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "GRAFICE";
			GameObject.Find("XBasic").GetComponent<Text>().text = "1 BASIC";
			GameObject.Find("XFast").GetComponent<Text>().text = "2 RAPID";
			GameObject.Find("XSimple").GetComponent<Text>().text = "3 SIMPLU";
			GameObject.Find("XGood").GetComponent<Text>().text = "4 BUN";
			GameObject.Find("XBetter").GetComponent<Text>().text = "5 MAI BUN";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "6 EXTREM";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< INAPOI";
			break;
			//Portuguese
		case "Portuguese":
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "GRÁFICOS";
			GameObject.Find("XBasic").GetComponent<Text>().text = "1 BASIC";
			GameObject.Find("XFast").GetComponent<Text>().text = "2 VELOZES";
			GameObject.Find("XSimple").GetComponent<Text>().text = "3 SIMPLES";
			GameObject.Find("XGood").GetComponent<Text>().text = "4 BOA";
			GameObject.Find("XBetter").GetComponent<Text>().text = "5 MELHOR";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "6 EXTREMO";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< DE VOLTA";
			break;
			//Arabic
		case "Arabic":
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "الرسومات";
			GameObject.Find("XBasic").GetComponent<Text>().text = "الأساسية";
			GameObject.Find("XFast").GetComponent<Text>().text = "بسرعة";
			GameObject.Find("XSimple").GetComponent<Text>().text = "بسيط";
			GameObject.Find("XGood").GetComponent<Text>().text = "جيد";
			GameObject.Find("XBetter").GetComponent<Text>().text = "أفضل";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "أقصى";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< خلف";
			break;
			//Hindi
		case "Hindi":
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "ग्राफिक्स";
			GameObject.Find("XBasic").GetComponent<Text>().text = "बुनियादी";
			GameObject.Find("XFast").GetComponent<Text>().text = "उपवास";
			GameObject.Find("XSimple").GetComponent<Text>().text = "सरल";
			GameObject.Find("XGood").GetComponent<Text>().text = "अच्छा";
			GameObject.Find("XBetter").GetComponent<Text>().text = "बेहतर";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "चरम";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< वापस";
			break;


			//default
		default:
			GameObject.Find("XGraphicsTitleText").GetComponent<Text>().text = "GRAPHICS";
			// The fallback uses English words without the digits that the English case shows.
			GameObject.Find("XBasic").GetComponent<Text>().text = "BASIC";
			GameObject.Find("XFast").GetComponent<Text>().text = "FAST";
			GameObject.Find("XSimple").GetComponent<Text>().text = "SIMPLE";
			GameObject.Find("XGood").GetComponent<Text>().text = "GOOD";
			GameObject.Find("XBetter").GetComponent<Text>().text = "BETTER";
			GameObject.Find("XExtreme").GetComponent<Text>().text = "EXTREME";
			GameObject.Find("XBackToOptionsText").GetComponent<Text>().text = "<< BACK";
			break;
		}
	}



	// Update OptionsPanel
	public void XUpdateOptionsPanel(){
		// Relabels the options title and its back, graphics and audio buttons. Both callers,
		// XOptions and XBackToOptionsPanel, activate the options panel first.
		XOptionsLanguage = PlayerPrefs.GetString("XOptionsLanguage");
		switch (XOptionsLanguage) {
			
		case "English":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< BACK";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "OPTIONS";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "GRAPHICS";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "AUDIO";
			break;
			
		case "Spanish":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< ATRÁS";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "OPCIONES";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "GRAFICOS";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "AUDIO";
			break;
			
		case "Chinese":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< 背部";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "游 戏 选 项";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "图像质量";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "音频";
			break;
			
		case "Russian":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< назад";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "ВАРИАНТЫ ИГРЫ";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "ГРАФИКА";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "AUDIO";
			break;
			
		case "German":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< ZURÜCK";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "OPTIONEN";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "GRAFIK";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "AUDIO";
			break;
			
		case "Romanian":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< INAPOI";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "OPTIUNI";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "GRAFICE";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "AUDIO";
			break;
			
		case "Portuguese":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< DE VOLTA";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "OPÇÕES";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "GRÁFICOS";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "AUDIO";
			break;
			
		case "Arabic":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< خلف";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "خيارات";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "الرسومات";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "سمعي";
			break;
			
		case "Hindi":
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< वापस";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "विकल्प";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "ग्राफिक्स";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "ऑडियो";
			break;
			
		default:
			GameObject.Find("XBackToMainPanelText").GetComponent<Text>().text = "<< BACK";
			GameObject.Find("XOptionsPanelTitle").GetComponent<Text>().text = "OPTIONS";
			GameObject.Find("XGraphicsButtonText").GetComponent<Text>().text = "GRAPHICS";
			GameObject.Find("XAudioButtonText").GetComponent<Text>().text = "AUDIO";
			break;
		}
	}

	
	// Back To Options Panel
	public void XBackToOptionsPanel(){
		// Returns from graphics to options. The options panel is activated before
		// XUpdateOptionsPanel runs so that its label objects can be found.
		XGraphicsPanel.SetActive(false);
		XOptionsPanel.SetActive(true);
		XUpdateOptionsPanel ();
	}


	// Graphics Menu
	public void XGraphicsButton(){
		// Activation comes before XUpdateGraphicsPanel for the same lookup reason, and hiding the
		// options panel leaves only one of the two shown.
		XGraphicsPanel.SetActive(true);
		XOptionsPanel.SetActive(false);
		XUpdateGraphicsPanel();
	}

    // Quality 1
	public void XQuality1(){
		// SetQualityLevel takes an index into the project's quality level list, counted from 0, so
		// this first button applies the first level. The true argument also applies expensive
		// changes such as anti-aliasing.
		QualitySettings.SetQualityLevel(0, true);
	}

    // Quality 2
	public void XQuality2(){
		// The second button applies index 1.
		QualitySettings.SetQualityLevel(1, true);
	}

    // Quality 3
	public void XQuality3(){
		QualitySettings.SetQualityLevel(2, true);
	}

    // Quality 4
	public void XQuality4(){
		// The fourth button applies index 3, one below its button number, as every quality handler
		// does.
		QualitySettings.SetQualityLevel(3, true);
	}
	
    // Quality 5
	public void XQuality5(){
		QualitySettings.SetQualityLevel(4, true);
	}

    // Quality 6
	public void XQuality6(){
		// The sixth button applies index 5, the highest index these handlers reach.
		QualitySettings.SetQualityLevel(5, true);
	}

	// Call in MainMenu
	public void XStart1(){
		// Goes straight to the scene without controller selection. The loading panel is activated
		// before XUpdateLoadingPanel so its label can be found, and the XControllerMode preference
		// is not written here, so it keeps whatever value it had.
		XLoadingPanel.SetActive(true);
		XUpdateLoadingPanel();
		// The scene is loaded by name, so "xvr5" must match a scene included in the build.
		Application.LoadLevel("xvr5");
	}

	// Start Controller
	public void XStart(){
		// Enters controller selection by hiding the main panel, showing the control panel and then
		// running both relabel methods in that order. The mode description from
		// XUpdateXVRModePanel therefore overwrites the generic note. XControllerMode here is the
		// field's current value and is not re-read from PlayerPrefs.
		XMainPanel.SetActive(false);
		XControlPanel.SetActive (true);
		XUpdateControllerPanel();
		XUpdateXVRModePanel();
	}

	// BackToMainMenuFromControl
	public void XBackToMainMenuFromControl(){
		// This is a plain toggle back, and the main panel is not relabelled, so it keeps the text
		// set at Start.
		XMainPanel.SetActive(true);
		XControlPanel.SetActive (false);
	}

	/// <summary>
	/// Writes a description of the selected mode through the XVRModeDescriptionText reference. If
	/// XControllerMode matches none of "XVRGaze", "XVRJoy" or "XNONVR", no text changes and the
	/// generic note from XUpdateControllerPanel stays.
	/// </summary>
	public void XUpdateXVRModePanel(){
		XOptionsLanguage = PlayerPrefs.GetString("XOptionsLanguage");
		// The language picks the case first and the mode picks the sentence second. The field
		// holds a single string, so at most one of the three tests passes and at most one write
		// happens.
		switch (XOptionsLanguage){

			case "English":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "TELEPORT AROUND THE VR WORLD WITH YOUR CARDBOARD VR GEAR!";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "WALK AROUND FREELY WITH YOUR ANDROID COMPATIBLE JOYSTICK!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "NO VR - USE ONSCREEN JOYSTICKS TO MOVE AND LOOK AROUND!";
				break;

			case "Spanish":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "TELEPORTATE POR EL MUNDO VR CON TUS GAFAS CARDBOARD!";
				// For example, with language "Spanish" and mode "XVRJoy", the English case is
				// skipped, the Spanish case is entered, the XVRGaze test fails, this test passes,
				// and the joystick sentence is written.
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "ANDA LIBREMENTE POR EL MUNDO VR CON EL JOYSTICK ANDROID!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "MODO SIN GAFAS VR (JOYSTICKS EN PANTALLA)";
				break;

			case "Chinese":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "与VR眼镜一起探索VR世界";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "随身携带ANDROID兼容手柄随身携带！";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "没有虚拟现实眼镜（ONSCREEN JOYSTICK）";
				break;

			case "Russian":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "ПОСМОТРЕТЬ МИР VR С ВАМИ VR GLASSES!";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "ПРОГУЛКА С ВАМИ ДЖОЙСТИКА!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "НЕТ ВИРТУАЛЬНЫХ СТЕКЛА РЕАЛЬНОСТИ";
				break;

			case "German":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "ERKUNDE DIE VR-WELT MIT DIR VR-GLÄSERN!";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "GEHEN SIE FREI BEI IHREM ANDROID KOMPATIBELEN JOYSTICK!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "KEINE VIRTUAL REALITY GLÄSER";
				break;

			case "Romanian":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "EXPLORATI LUMEA VIRTUALA CU OCHELARII VR CARDBOARD!";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "MISCA-TE CU LIBERTATE IN VR CU JOYSTICK-UL ANDROID!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "MOD FARA OCHELARI DE REALITATE VIRTUALA!";
				break;
			case "Portuguese":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "EXPLORE O MUNDO DA VR COM VOCÊ VR ÓCULOS!";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "Ande livremente com o seu joystick compatível android!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "NENHUM ÓCULOS DE REALIDADE VIRTUAL";
				break;
			case "Arabic":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "استكشاف العالم الواقع الافتراضي مع نظارات ";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "المشي بحرية مع عصا التحكم متوافق الروبوت الخاص بك!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "لا واقعية النظارات الواقعية";
				break;
			case "Hindi":
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "वीआर ग्लास के साथ वीआर वर्ल्ड एक्सप्लोर करें";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "अपने एंड्रॉइड संगत जॉयस्टिक के साथ सचमुच चलना!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "कोई वास्तविक वास्तविकता ग्लास नहीं";
				break;
			default:
				// The fallback uses the English sentences.
				if(XControllerMode == "XVRGaze")
				XVRModeDescriptionText.GetComponent<Text>().text = "TELEPORT AROUND THE VR WORLD WITH YOUR CARDBOARD VR GEAR!";
				if(XControllerMode == "XVRJoy")
				XVRModeDescriptionText.GetComponent<Text>().text = "WALK AROUND FREELY WITH YOUR ANDROID COMPATIBLE JOYSTICK!";
				if(XControllerMode == "XNONVR")
				XVRModeDescriptionText.GetComponent<Text>().text = "NO VR - USE ONSCREEN JOYSTICKS TO MOVE AND LOOK AROUND!";
				break;
		}
	 }

	// VR Mode Control Continue
	public void XVRModeContinue(){
		// Reads the mode from PlayerPrefs rather than from the field, so a choice stored in an
		// earlier session also counts. If the stored value is none of the three modes, the control
		// panel stays up and nothing loads.
		XControllerMode = PlayerPrefs.GetString("XControllerMode");
		if (XControllerMode == "XVRGaze")
		{
			XControlPanel.SetActive(false);
			XLoadingPanel.SetActive(true);
			XUpdateLoadingPanel();
			Application.LoadLevel("xvr5");
		}
		if (XControllerMode == "XVRJoy")
		{
			XControlPanel.SetActive(false);
			XLoadingPanel.SetActive(true);
			XUpdateLoadingPanel();
			Application.LoadLevel("xvr5");
		}
		// For a stored "XNONVR" value, the first two tests fail and this branch runs the same
		// steps as the others: hide controls, show and relabel the loading panel, then load
		// "xvr5".
		if (XControllerMode == "XNONVR")
		{
			XControlPanel.SetActive(false);
			XLoadingPanel.SetActive(true);
			XUpdateLoadingPanel();
			Application.LoadLevel("xvr5");
		}
	}	

	/// <summary>
	/// Sets the single loading label. Both load paths call this right after
	/// XLoadingPanel.SetActive(true), which keeps the label findable by name.
	/// </summary>
	public void XUpdateLoadingPanel(){

		XOptionsLanguage = PlayerPrefs.GetString("XOptionsLanguage");
				switch (XOptionsLanguage) {

						case "English":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "LOADING . . .";
								break;

						case "Spanish":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "CARGANDO...";
								break;

						case "Chinese":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "装载";
								break;

						case "Russian":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "ЗАГРУЗКА";
								break;
						case "German":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "WIRD GELADEN";
								break;
						case "Romanian":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "SE INCARCA...";
								break;
						case "Portuguese":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "CARREGANDO...";
								break;
						case "Arabic":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "جار التحميل";
								break;
						case "Hindi":
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "लोड हो रहा है";
								break;



						//default
						default:
								// The fallback shows the English loading text.
								GameObject.Find("XLoadingText").GetComponent<Text> ().text = "LOADING . . .";
								break;
				}

	}

	// VRGaze mode control toggle
	public void XVRControlGaze(){
		// The mode handlers each store the choice under "XControllerMode" for XVRModeContinue,
		// copy it into the field that XUpdateXVRModePanel reads, reveal the continue button and
		// then relabel. The field must be set before XUpdateXVRModePanel runs, otherwise the
		// previous mode's sentence is shown.
		PlayerPrefs.SetString("XControllerMode", "XVRGaze");
		XControllerMode = "XVRGaze";
		// Showing the button before XUpdateControllerPanel runs lets the continue text, once
		// active, be found and relabelled by that call.
		XVRModeContinueButton.SetActive(true);
		XUpdateControllerPanel();		
		XUpdateXVRModePanel();
	}
	
	// VRJoy mode control toggle
	public void XVRControlJoy(){
		// Same steps as XVRControlGaze, with "XVRJoy". Setting the button before the field makes
		// no difference, because both come before the relabel calls.
		PlayerPrefs.SetString("XControllerMode", "XVRJoy");
		XVRModeContinueButton.SetActive(true);
		XControllerMode = "XVRJoy";
		XUpdateControllerPanel();
		XUpdateXVRModePanel();
	}
	
	// XNONVR mode control toggle
	public void XNONVRControl(){
		// Same steps as XVRControlGaze, with "XNONVR".
		PlayerPrefs.SetString("XControllerMode", "XNONVR");
		XControllerMode = "XNONVR";
		XVRModeContinueButton.SetActive(true);
		XUpdateControllerPanel();
		XUpdateXVRModePanel();
	}
	
	// Options
	public void XBackToMainMenu(){
		// Leaves options for the main panel without relabelling it, so the main texts stay as
		// Start or the last XUpdateMainPanel call left them.
		XMainPanel.SetActive(true);
		XOptionsPanel.SetActive(false);
	}
	
	// OpenMenu
	public void XOptions(){
		// The options panel is shown before XUpdateOptionsPanel runs so that its texts can be
		// found by name.
		XMainPanel.SetActive(false);
		XOptionsPanel.SetActive(true);
		XUpdateOptionsPanel();
	}
	
	// Exit Button
	public void XQuit(){
		// Application.Quit ends a player build and has no effect in the editor.
		Application.Quit();
	}

	// Use this for initialization
	void Start()
	{
		// Runs once before the first frame and labels the main panel from the stored language. The
		// main-panel texts therefore have to be active in the scene from the start.
		XUpdateMainPanel();

	}
	
	// Update is called once per frame
	void Update() { }
}
