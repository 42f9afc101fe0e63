/*
 * Chooses the game language on the first launch, lets the player confirm or change it on a
 * language panel, and then shows a localised loading screen before opening "XMainScene". Start
 * reads two PlayerPrefs keys. When the first-run key is empty, it detects a language from the
 * system setting (unless one is already stored), saves it and relabels the panel. When the key is
 * set, it goes straight to XOKContinue. Each language button writes its choice to PlayerPrefs and
 * calls XUpdateLanguagePanel, which reads that value back into XOptionsLanguage before rewriting
 * the labels, so PlayerPrefs is the source the panel follows. Every label is reached through
 * GameObject.Find by name, so those objects must exist and be active when these methods run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class XIntroMechanism : MonoBehaviour {

	//panel and components
	public GameObject XMainPanel;
	/// <summary>
	/// Kept hidden until XOKContinue switches panels. The XLoadingText label is looked up only
	/// after this panel is activated, so if that label sits under this panel, the order of those
	/// steps matters.
	/// </summary>
	public GameObject XLoadingPanel;//also include the main panel button


	//start options
	public string XOptionsLanguage;
	/// <summary>
	/// Empty until XOKContinue stores "second". Start treats any non-empty value as a returning
	/// player, not just that exact word.
	/// </summary>
	public string XFirstRun;



	// Use this for initialization
	void Start () {
		//Load preference settings
		XFirstRun = PlayerPrefs.GetString ("XFirstRun");
		// PlayerPrefs.GetString returns an empty string for a key that was never written, so on a
		// fresh install both fields start empty and the first-run branch is taken.
		XOptionsLanguage = PlayerPrefs.GetString("XOptionsLanguage"); 

		if(XFirstRun == string.Empty){

			Debug.Log (Application.systemLanguage);
		
			// A language can already be stored while the first-run flag is still empty, for
			// example after a language button was pressed without continuing. In that case the
			// stored choice is kept and the system language is not checked.
			if(XOptionsLanguage == string.Empty){
				if(Application.systemLanguage == SystemLanguage.Spanish){
					XOptionsLanguage = "Spanish";
				}
				else if(Application.systemLanguage == SystemLanguage.English){
					XOptionsLanguage = "English";
				}
				else if(Application.systemLanguage == SystemLanguage.Catalan){
					XOptionsLanguage = "Catalan";
				}
				else if(Application.systemLanguage == SystemLanguage.Romanian){
					XOptionsLanguage = "Romanian";
				}
				else if(Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional){
					XOptionsLanguage = "Chinese";
				}
				else if(Application.systemLanguage == SystemLanguage.Danish){
					XOptionsLanguage = "Danish";
				}
				else if(Application.systemLanguage == SystemLanguage.Dutch){
					XOptionsLanguage = "Dutch";
				}
				else if(Application.systemLanguage == SystemLanguage.French){
					XOptionsLanguage = "French";
				}
				else if(Application.systemLanguage == SystemLanguage.German){
					XOptionsLanguage = "German";
				}
				else if(Application.systemLanguage == SystemLanguage.Italian){
					XOptionsLanguage = "Italian";
				}
				else if(Application.systemLanguage == SystemLanguage.Portuguese){
					XOptionsLanguage = "Portuguese";
				}
				else if(Application.systemLanguage == SystemLanguage.Russian){
					XOptionsLanguage = "Russian";
				}
				else if(Application.systemLanguage == SystemLanguage.Arabic){
					XOptionsLanguage = "Arabic";
				}
				else if(Application.systemLanguage == SystemLanguage.Bulgarian){
					XOptionsLanguage = "Bulgarian";
				}
				else{
					XOptionsLanguage = "English";
				}

				Debug.Log("XOptionsLanguage was : "+XOptionsLanguage);

				//Language enhancer section
				if(XOptionsLanguage == "Danish" || XOptionsLanguage == "Dutch" || XOptionsLanguage == "French" || XOptionsLanguage == "Bulgarian"){
					Debug.Log("XOptionsLanguage forced to English, was : "+XOptionsLanguage);
					XOptionsLanguage = "English";
				}

				// Catalan also has no labels of its own and is mapped to Spanish. A Catalan system
				// therefore ends with "Spanish" stored.
				if(XOptionsLanguage == "Catalan"){
					XOptionsLanguage = "Spanish";
				}

				//Language enhancer section
			}//end not stored language section

			// Saving before the next call is required because XUpdateLanguagePanel reads the
			// language from PlayerPrefs, not from the field. Without this save, the panel would
			// show the previously stored value or the English default.
			PlayerPrefs.SetString("XOptionsLanguage",XOptionsLanguage);
			// On the first run, Start only relabels the panel and leaves it on screen. The scene
			// is not loaded until XOKContinue is called.
			XUpdateLanguagePanel();

			Debug.Log ("first run detected,settings saved");
		}

		else
		{
			Debug.Log (XOptionsLanguage);
			Debug.Log ("settins loaded, not first run");

			// A returning player with a stored language skips the panel entirely. If the first-run
			// flag is set but the language is empty, nothing happens here and the panel stays as
			// it was authored in the scene.
			if(XOptionsLanguage != string.Empty)
			{
					//switch scene, loading world
				XOKContinue();
			}
		}

	}//end of Start function

	/// <summary>
	/// Commits the current language and leaves the intro: it saves both preferences, swaps the main
	/// panel for the loading panel, localises the loading label and then loads the main scene.
	/// Start calls it automatically on later launches, so it must work without any button having
	/// been pressed.
	/// </summary>
	public void XOKContinue()
	{
		PlayerPrefs.SetString("XOptionsLanguage",XOptionsLanguage);
		// Storing any non-empty value is enough to send Start down the returning-player branch on
		// the next launch.
		PlayerPrefs.SetString("XFirstRun","second");
		XMainPanel.SetActive(false);
		// The loading panel is activated before the lookup below because GameObject.Find only
		// returns active objects. Reversing these steps could leave the label unfound if it sits
		// inside this panel.
		XLoadingPanel.SetActive (true);

		// Names without a case, such as any stored value outside this list, fall through to the
		// English default. A language added to the panel therefore also needs a case here, or its
		// loading text stays in English.
		switch(XOptionsLanguage)
		{
			
		case "English":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "LOADING";
			break;
		case "Spanish":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "CARGANDO";
			break;
		case "Chinese":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "游戏载入中";
			break;
		case "Russian":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "ЗАГРУЗКА";
			break;
		case "German":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "WIRD GELADEN";
			break;
		case "Romanian":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "SE INCARCA";
			break;
		case "Portuguese":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "CARREGANDO";
			break;
		case "Arabic":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "جار التحميل";
			break;
		case "Hindi":
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "लोड हो रहा है";
			break;
			
		default:
			GameObject.Find ("XLoadingText").GetComponent<Text> ().text = "LOADING";
			break;
			
		}

		//Load scene
		Application.LoadLevel("XMainScene");
	}

	//Language Panel Experiment Addition

	public void XEnglishButton()
	{
		// Each language button writes only to PlayerPrefs, never to the field directly.
		// XUpdateLanguagePanel then copies the stored value into XOptionsLanguage, which keeps the
		// field and the saved preference in step before XOKContinue saves it again.
		PlayerPrefs.SetString("XOptionsLanguage","English");
		
		XUpdateLanguagePanel();//Update selected language panel
	}
	
	public void XSpanishButton()
	{
		PlayerPrefs.SetString("XOptionsLanguage","Spanish");
		
		XUpdateLanguagePanel();//Update selected language panel
	}

	public void XChineseButton()
	{
		PlayerPrefs.SetString("XOptionsLanguage","Chinese");
		
		XUpdateLanguagePanel();//Update selected language panel
	}

	public void XRussianButton()
	{
		PlayerPrefs.SetString("XOptionsLanguage","Russian");
		
		XUpdateLanguagePanel();//Update selected language panel
	}

	public void XGermanButton()
	{
		PlayerPrefs.SetString("XOptionsLanguage","German");
		
		XUpdateLanguagePanel();//Update selected language panel
	}
	
	public void XRomanianButton()
	{
		PlayerPrefs.SetString("XOptionsLanguage","Romanian");
		
		XUpdateLanguagePanel();//Update selected language panel
	}
	
	public void XPortugueseButton()
	{
		PlayerPrefs.SetString("XOptionsLanguage","Portuguese");
		
		XUpdateLanguagePanel();//Update selected language panel
	}
	
	public void XArabicButton()
	{
		PlayerPrefs.SetString("XOptionsLanguage","Arabic");
		
		XUpdateLanguagePanel();//Update selected language panel
	}

	public void XHindiButton()
	{
		// This button is the only path that sets Hindi, because the system-language detection in
		// Start never returns it.
		PlayerPrefs.SetString("XOptionsLanguage","Hindi");
		
		XUpdateLanguagePanel();//Update selected language panel
	}

	/// <summary>
	/// Relabels the whole language panel in the stored language. It is called by Start on the first
	/// run and by every language button, and it can run more than once in a session.
	/// </summary>
	public void XUpdateLanguagePanel()
	{
		// Reading the preference back is what lets the button handlers skip setting the field. An
		// empty or unrecognised value reaches the default case below.
		XOptionsLanguage = PlayerPrefs.GetString ("XOptionsLanguage");
		
		
		// Every case, including the default, sets the same twelve labels: the prompt, the continue
		// button, the nine language names and the panel title. A new language must fill all
		// twelve, or labels from the previous selection stay on screen.
		switch(XOptionsLanguage)
		{
		case "English":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "PLEASE CONFIRM YOUR LANGUAGE";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "CONTINUE";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "ENGLISH";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "SPANISH";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "CHINESE";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "RUSSIAN";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "GERMAN";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "ROMANIAN";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "PORTUGUESE";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "ARABIC";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "HINDI";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "MORE TRANSLATIONS COMING SOON!";
			
			break;
		case "Spanish":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "CONFIRMA EL IDIOMA DEL JUEGO";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "EMPEZAR";
			
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "INGLÉS";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "ESPAÑOL";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "CHINO";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "RUSO";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "ALEMÁN";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "RUMANO";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "PORTUGUÉS";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "ARABE";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "HINDÚ";


			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "MÁS TRADUCCIONES PRÓXIMAMENTE!";
			
			break;
		case "Chinese":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "请确认你的语言";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "开始";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "英语";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "西班牙";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "中文";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "俄语";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "德语";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "罗马尼亚语";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "葡萄牙";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "阿拉伯";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "印地语";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "更多翻译即将发布！";
			
			break;
		case "Russian":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "ПОЖАЛУЙСТА ПОДТВЕРДИТЕ ВАШ ЯЗЫК";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "НАЧАЛО";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "АНГЛИЙСКИЙ";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "ИСПАНСКИЙ";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "КИТАЙСКИЙ";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "РУССКИЙ";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "НЕМЕЦКИЙ";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "РУМЫНСКИЙ";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "ПОРТУГАЛЬСКИЙ";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "АРАБСКИЙ";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "ХИНДИ";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "БОЛЬШЕ ПЕРЕВОДОВ СКОРО!";
			
			break;
		case "German":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "BITTE BESTÄTIGEN SIE IHRE SPRACHE";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "ANFANG";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "ENGLISCH";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "SPANISCH";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "CHINESISCH";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "RUSSISCH";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "DEUTSCHE";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "RUMÄNISCH";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "PORTUGIESISCH";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "ARABISCH";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "HINDI";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "WEITERE ÜBERSETZUNGEN KOMMEN BALD!";
			
			break;

		case "Romanian":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "ALEGE LIMBA JOCULUI";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "S T A R T";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "ENGLEZA";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "SPANIOLA";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "CHINEZA";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "RUSA";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "GERMANA";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "ROMÂNA";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "PORTUGHEZA";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "ARABA";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "INDÚ";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "MAI MULTE TRADUCERI IN CURÂND!";
			
			break;

		case "Portuguese":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "POR FAVOR, CONFIRME SUA LÍNGUA";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "CONTINUAR";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "INGLÊS";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "ESPANHOL";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "CHINÊS";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "RUSSO";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "ALEMÃO";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "ROMENA";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "PORTUGUÊS";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "ÁRABE";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "HINDI";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "MAIS TRADUÇÕES EM PRONTO";
			
			break;


		case "Arabic":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "الرجاء تأكيد اللغة";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "استمر";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "الإنجليزية";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "الأسبانية";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "صينى";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "الروسية";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "ألمانية";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "روماني";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "البرتغالية";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "عربى";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "الهندية";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "المزيد من الترجمات قريبا!";
			
			break;

		case "Hindi":
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "कृपया अपने भाषा की पुष्टि करें";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "जारी रहना";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "अंग्रेज़ी";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "स्पेनिश";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "चीनी";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "रूसी";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "जर्मन";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "रोमानियाई";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "पुर्तगाली";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "अरबी";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "हिंदी";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "अधिक अनुवाद जल्द ही आ रहा है!";
			
			break;

		// The default repeats the English texts, so an empty or unknown stored language still
		// leaves a fully labelled panel.
		default:
			
			GameObject.Find("XSelectedLanguageText").GetComponent<Text>().text = "PLEASE CONFIRM YOUR LANGUAGE";
			GameObject.Find("XLanguagePanelBackButtonText").GetComponent<Text>().text = "CONTINUE";
			
			GameObject.Find("XEnglishText").GetComponent<Text>().text = "ENGLISH";
			GameObject.Find("XSpanishText").GetComponent<Text>().text = "SPANISH";
			GameObject.Find("XChineseText").GetComponent<Text>().text = "CHINESE";
			GameObject.Find("XRussianText").GetComponent<Text>().text = "RUSSIAN";
			GameObject.Find("XGermanText").GetComponent<Text>().text = "GERMAN";
			GameObject.Find("XRomanianText").GetComponent<Text>().text = "ROMANIAN";
			GameObject.Find("XPortugueseText").GetComponent<Text>().text = "PORTUGUESE";
			GameObject.Find("XArabicText").GetComponent<Text>().text = "ARABIC";
			GameObject.Find("XHindiText").GetComponent<Text>().text = "HINDI";

			
			GameObject.Find("XLanguagePanelTitleText").GetComponent<Text>().text = "MORE TRANSLATIONS COMING SOON!";
			
			break;
		}
		
	}//end Update Language Panel

	// Update is called once per frame
	void Update () {
	
	}
}
