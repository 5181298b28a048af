/*
 * Plays one cutscene conversation from localized text. Start reads nbDialog lines and nbDialog2
 * alternates as underscore-separated records, turns each into a Dialog, and maps every speaker
 * name to its bubble canvas and scene object. GoDialog shows the line at compteur: it plays the
 * voice, sets the mouth and expression Animator parameters, fills the bubble and advances
 * compteur. Once display is on and a line has been requested, input or a line's timer calls
 * PassBulle, which hides the bubbles and moves on until a line flagged last. Timed coroutines
 * close mouths, coordinated through _listBool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; //Nécessaire pour les listes
using UnityEngine.UI;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using SmartLocalization;

public class DialogManager : MonoBehaviour
{
	
    /// <summary>
    /// Found in Start by the name "Manager_" plus numCinematic; its WaitPause coroutine starts with
    /// TextDebut when a line with _launchAnim 1 is shown and with TextFin when a line with
    /// _launchAnim 2 is dismissed.
    /// </summary>
    private CinematicManager _manager;
	public int numChapter;
	public int numCinematic;
	public string nomDialogue; //Le nom du texte
	/// <summary>
	/// Count of lines read from keys built as numChapter + "_cs" + nomDialogue + "_" + index;
	/// GoDialog also stops at this count.
	/// </summary>
	public int nbDialog;
	public int nbDialog2;
	/// <summary>
	/// Index of the next line to show; while a bubble is up, compteur-1 is the line on screen,
	/// which Update, PassBulle and CleanBulles read.
	/// </summary>
	private int compteur; //Compteur 
	private bool displayText;
    /// <summary>
    /// One-shot request: Update calls GoDialog while this flag and displayText are both true, and
    /// GoDialog clears the flag at once.
    /// </summary>
    private bool _dialogCutscene;
	/// <summary>
	/// Set when the line flagged _last has been dismissed; SetDisplay(true) clears it.
	/// </summary>
	private bool isLast;
	public Dictionary<string, Canvas> tabCanvas = new Dictionary<string, Canvas>();
	public Dictionary<string, GameObject> tabPersos = new Dictionary<string, GameObject>();
	private List<Dialog> tabDialogs = new List<Dialog>();
	private List<Dialog> tabDialogsAlternate = new List<Dialog>();
	private bool _isClosed;
	/// <summary>
	/// One entry per line index, nbDialog in all: true once FermeBouche has closed that line's
	/// mouth, so the pending WaitBouche leaves it alone.
	/// </summary>
	private ArrayList _listBool;

	private string[] strArr;
	private string[] strArr2;

	// Use this for initialization
	void Start ()
	{
		// Requires an object with this name, since GetComponent is called on the Find result.
		_manager = GameObject.Find("Manager_"+numCinematic).GetComponent<CinematicManager>();
		LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
		//Initialiser les variables
		compteur = 0;
		displayText = false;
        		_dialogCutscene = false;
		_listBool = new ArrayList();

		for(int f = 0; f < nbDialog; f++){
			_listBool.Add(false);
		}
		//Boucle qui récupère tous les string
		for (int i = 0; i < nbDialog; i++) {
            // Each value splits into content, speaker, expression, launchAnim, last, timeEnd, pass
            // and an optional eighth field, so the content cannot contain an underscore. Example:
            // "Hello_Venn_3_0_1_2.5_0" shows Hello on Venn's bubble with expression 3, is the last
            // line, auto-advances after 2.5 s and can be skipped by input.
            strArr = LanguageManager.Instance.GetTextValue(numChapter+"_cs" + nomDialogue + "_"+i).Split('_');
			CreateDialog(strArr, tabDialogs);
		}
		for (int j = 0; j < nbDialog2; j++){
            strArr = LanguageManager.Instance.GetTextValue(numChapter+"_cs" + nomDialogue + "_alt_"+j).Split('_');
			CreateDialog(strArr, tabDialogsAlternate);
		}
	}

    /// <summary>
    /// Needs at least seven fields, or the indexing throws; bad numbers make the parses throw.
    /// </summary>
    private void CreateDialog(string[] line, List<Dialog> tab){
        // For zh-CN, a line is closed when it has no run of Unicode letters or digits. For other
        // languages it is closed when it has no ASCII letter or digit, or when it contains an
        // asterisk. Example: "..." or "*sighs*" is closed, so the line plays no voice and opens no
        // mouth.
        if(DataControl.control.languageCode == "zh-CN")
            _isClosed = Regex.Matches(line[0], @"[\p{L}\p{Nd}]+").Count == 0;
        else
            _isClosed = Regex.Matches(line[0], @"[a-zA-Z0-9]").Count == 0 || Regex.Matches(line[0], @"\*").Count != 0;
        // Exactly eight fields turns this line's voice off, and the eighth field's text is not
        // read; any other count keeps the default of true.
        if(line.Length != 8){
			// timeEnd is parsed with the invariant culture, so it needs a dot as the decimal
			// separator on any system locale.
			tab.Add(new Dialog(line[0],line[1],int.Parse(line[2]),int.Parse(line[3]),int.Parse(line[4]),float.Parse(line[5], CultureInfo.InvariantCulture), int.Parse(line[6]), _isClosed));
		}
		else
			tab.Add(new Dialog(line[0],line[1],int.Parse(line[2]),int.Parse(line[3]),int.Parse(line[4]),float.Parse(line[5], CultureInfo.InvariantCulture), int.Parse(line[6]), _isClosed, false));

		// Lookups happen only the first time a speaker name appears. The canvas must exist as
		// "CanvasDialogue"+name, or GetComponent on the null Find result throws; a missing speaker
		// object is stored as null.
		if(!tabCanvas.ContainsKey(line[1]))
			tabCanvas.Add(line[1],  GameObject.Find("CanvasDialogue"+line[1]).GetComponent<Canvas>());
		if(!tabPersos.ContainsKey(line[1]))
			tabPersos.Add(line[1],  GameObject.Find(line[1]));
    }

    /// <summary>
    /// Rebuilds the entry at place the way CreateDialog does, but always with the non-Chinese
    /// closed-mouth test and without registering anything, so the speaker must already be in
    /// tabCanvas and tabPersos.
    /// </summary>
    private void ModifyDialog(string[] line, int place, List<Dialog> tab){
        _isClosed = Regex.Matches(line[0], @"[a-zA-Z0-9]").Count == 0 || Regex.Matches(line[0], @"\*").Count != 0;
        if(line.Length != 8){
			tab[place] = new Dialog(line[0],line[1],int.Parse(line[2]),int.Parse(line[3]),int.Parse(line[4]),float.Parse(line[5], CultureInfo.InvariantCulture), int.Parse(line[6]), _isClosed);
		}
		else
			tab[place] = new Dialog(line[0],line[1],int.Parse(line[2]),int.Parse(line[3]),int.Parse(line[4]),float.Parse(line[5], CultureInfo.InvariantCulture), int.Parse(line[6]), _isClosed, false);
    }

	void Update () {
        // When a request is served here, compteur has already advanced before the input check
        // below, so that check reads the line just shown.
        if(_dialogCutscene && displayText)
        {
            GoDialog();
        }
		//Lance le dialogue quand on appuie sur la touche de saut du personnage
		if(displayText && !GameObject.Find("GameController").GetComponent<GameController>().getEchap()){
			if(InputManager.instance.validateKeyWithoutA || InputManager.instance.jumpKey)
            {
				if(!GameController.pause && tabDialogs[compteur-1]._pass){
					PassBulle();
				}
			}
		}
	}

    /// <summary>
    /// Makes tabDialogs refer to the alternate list, restarts at index 0 and shows its first line
    /// at once; GoDialog keeps nbDialog as the count.
    /// </summary>
    public void ChangeDialog(){
        tabDialogs = tabDialogsAlternate;
        compteur = 0;
        GoDialog();
    }
	
	//Fonction qui appelle l'affiche des bulles, avec ou sans les sons
	public void PassBulle(){
		// Expects compteur to be at least one, since the branches below read
		// tabDialogs[compteur-1].
		CleanBulles();
		if(compteur > 0 && tabDialogs[compteur-1]._launchAnim == 2)
        {
            StartCoroutine(_manager.WaitPause(0, "TextFin", false));
        }
		if(isLast){
				displayText = false;
				isLast = false;
		}
        else{
			if(tabDialogs[compteur-1]._last){
                isLast = true;
                displayText = false;
			}
			// Moves on only while displayText is still true, so a timer that fires after
			// SetDisplay(false) just hides the bubbles.
			if(!tabDialogs[compteur-1]._last && displayText){
				GoDialog();
			}
		}
	}

	/// <summary>
	/// Hides the bubble of every registered speaker, not only the current one.
	/// </summary>
	public void CleanBulles(){
		foreach(KeyValuePair<string, Canvas> item in tabCanvas){
				item.Value.GetComponent<MovingText>().DisplayBulle(false);
		}
		FermeBouche(compteur-1);
	}
	
	//Fonction qui gère les dialogues entre les personnages
	private void GoDialog() {
        
        // Clearing the request first keeps Update from calling again next frame; once compteur
        // reaches nbDialog, the call does nothing.
        _dialogCutscene = false;

		if(compteur < nbDialog)
		{


			// compteur+1 is the value compteur holds after this call, so EndSoonBulles advances
			// only if nothing else has moved on.
			if(tabDialogs[compteur]._timeEnd != 0){
				StartCoroutine(EndSoonBulles(tabDialogs[compteur]._timeEnd, compteur+1));
			}

            // Voices are picked by substring of the speaker name in independent ifs, so a name
            // that matches several patterns plays each matching voice. Example: "vridniX2" plays
            // vridniXVoice, and "bossvridniX" is excluded from that voice.
            if(tabDialogs[compteur]._sound && !tabDialogs[compteur]._mouthClosed){
                if(tabDialogs[compteur]._cible.Contains("vridniX") && tabDialogs[compteur]._cible != "bossvridniX")
                    SoundScript.instance.PlaySound("vridniXVoice",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("venn") || tabDialogs[compteur]._cible.Contains("Venn"))
                    SoundScript.instance.PlaySound("vennVoice",0.35f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("herayin") || tabDialogs[compteur]._cible.Contains("Herayin"))
                    SoundScript.instance.PlaySound("herayinVoice",0.35f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("vilbel") || tabDialogs[compteur]._cible.Contains("Vilbel"))
                    SoundScript.instance.PlaySound("vilbelVoice",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("mayonez") || tabDialogs[compteur]._cible.Contains("Mayonez"))
                    SoundScript.instance.PlaySound("mayonezVoice",0.4f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("ancetre") || tabDialogs[compteur]._cible.Contains("Ancetre"))
                    SoundScript.instance.PlaySound("ancetreVoice",0.2f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("brain") || tabDialogs[compteur]._cible.Contains("Brain"))
                    SoundScript.instance.PlaySound("cerveauVoice",0.3f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("arvis") || tabDialogs[compteur]._cible.Contains("Arvis"))
                    SoundScript.instance.PlaySound("arvisVoice",0.4f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("queen") || tabDialogs[compteur]._cible.Contains("Queen"))
                    SoundScript.instance.PlaySound("reineVoice",0.2f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("spidi") || tabDialogs[compteur]._cible.Contains("Spidi"))
                    SoundScript.instance.PlaySound("spidiVoice",0.4f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("gramparr") || tabDialogs[compteur]._cible.Contains("Gramparr"))
                    SoundScript.instance.PlaySound("gramparrVoice",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("kyle") || tabDialogs[compteur]._cible.Contains("Kyle"))
                    SoundScript.instance.PlaySound("kyleVoice",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("TPJ") || tabDialogs[compteur]._cible.Contains("tpj"))
                    SoundScript.instance.PlaySound("tpjVoice",0.25f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("Speaker") || tabDialogs[compteur]._cible.Contains("speaker"))
                    SoundScript.instance.PlaySound("bulles",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("machine") || tabDialogs[compteur]._cible.Contains("Machine"))
                    SoundScript.instance.PlaySound("machineVoice",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("vridniVIII") || tabDialogs[compteur]._cible.Contains("naqq") || tabDialogs[compteur]._cible.Contains("Naqq"))
                    SoundScript.instance.PlaySound("vridniVIIIVoice",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("hoop") || tabDialogs[compteur]._cible.Contains("Hoop") 
                || tabDialogs[compteur]._cible.Contains("Expert") || tabDialogs[compteur]._cible.Contains("Presentateur") 
                || tabDialogs[compteur]._cible.Contains("wamni") || tabDialogs[compteur]._cible.Contains("Wamni") 
                || tabDialogs[compteur]._cible.Contains("Stagiaire"))
                    SoundScript.instance.PlaySound("hoopVoice",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("megamolon") || tabDialogs[compteur]._cible.Contains("Megamolon"))
                    SoundScript.instance.PlaySound("megamolonVoice",0.8f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("cythotek") || tabDialogs[compteur]._cible.Contains("Cythotek") || tabDialogs[compteur]._cible.Contains("Guard"))
                    SoundScript.instance.PlaySound("cythotekVoice",0.4f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("babidabouwi") || tabDialogs[compteur]._cible.Contains("Babidabouwi") || tabDialogs[compteur]._cible.Contains("Garde"))
                    SoundScript.instance.PlaySound("babidabouwiVoice",0.5f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("rouxbot") || tabDialogs[compteur]._cible.Contains("Rouxbot"))
                    SoundScript.instance.PlaySound("rouxbotVoice",0.3f,0,true,0);
                if(tabDialogs[compteur]._cible.Contains("trogoglux") || tabDialogs[compteur]._cible.Contains("Trogoglux") || tabDialogs[compteur]._cible.Contains("alpha") || tabDialogs[compteur]._cible.Contains("Alpha") || tabDialogs[compteur]._cible.Contains("beta") || tabDialogs[compteur]._cible.Contains("Beta") || tabDialogs[compteur]._cible.Contains("gamma") || tabDialogs[compteur]._cible.Contains("Gamma"))
                    SoundScript.instance.PlaySound("trogogluxVoice",0.5f,0,true,0);
            }

            //Pour mettre la bouche dans l'animator
            if(tabPersos[tabDialogs[compteur]._cible] != null)
            {
                // The vridniX name check and the mouth check apply to both values, 1 and 11.
                if(tabPersos[tabDialogs[compteur]._cible].name == "vridniX" 
                && (tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().GetInteger("NumAnimScenario") == 1 || tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().GetInteger("NumAnimScenario") == 11)
                && !tabDialogs[compteur]._mouthClosed)
                {
                    // The deepest child is the last entry of GetComponentsInChildren, which lists
                    // the object itself first. For vridniX with its mouth open and scenario 1 or
                    // 11, the scenario becomes 4 and IsDialog and NumBouche are not set.
                    tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("NumAnimScenario",4);
                }
                else
                {
                    // Index 1 is the first descendant after the object itself; IsDialog and
                    // NumBouche live on its Animator, while Expression lives on the deepest one.
                    tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetBool("IsDialog",true); //On lance l'animation de parole du personnage
                    if(!tabDialogs[compteur]._mouthClosed)
                    {
                        // Names containing TPJ get mouth 1 for expressions below 2 and mouth 2
                        // otherwise; Hoop-tagged objects and Queen2 get the expression number
                        // itself; other speakers get 1.
                        if(tabPersos[tabDialogs[compteur]._cible].name.Contains("TPJ")){
                            if(tabDialogs[compteur]._expression < 2){ //Attribue un type de bouche pour les dialogue en fonction des expressions du personnage, type serré ou grand
                                tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche",1); // serré
                            }
                            else
                                tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche",2); // grand
                        }
                        else if(tabPersos[tabDialogs[compteur]._cible].tag == "Hoop" || tabPersos[tabDialogs[compteur]._cible].name == "Queen2"){
                            tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche",tabDialogs[compteur]._expression);
                        }
                        else if(tabPersos[tabDialogs[compteur]._cible].name == "Venn"){
                                // For Venn, expression 0 or 3 to 5 gives mouth 1 and 6 or more
                                // gives 2; expressions 1 and 2 leave NumBouche unchanged.
                                if(tabDialogs[compteur]._expression == 0 || (tabDialogs[compteur]._expression >= 3 && tabDialogs[compteur]._expression <= 5))
                                    tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche",1);
                                else if(tabDialogs[compteur]._expression >= 6)
                                    tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche",2);
                        }
                        else{
                            tabPersos[tabDialogs[compteur]._cible].transform.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetInteger("NumBouche",1);
                        }
                    }
                }
            }
            //Pour "fermer la bouche" du personnage
            StartCoroutine(WaitBouche(compteur, 1)); //Fonction qui met la valeur de la bouche à 0, après qu'il ait ouvert la bouche

            
			// Needs a non-null speaker object here.
			tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[compteur]._cible].GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("Expression",tabDialogs[compteur]._expression); //On modifie l'expression du personnage

			tabCanvas[tabDialogs[compteur]._cible].GetComponentInChildren<Text>().text = tabDialogs[compteur]._content; //La bulle sera le texte
			tabCanvas[tabDialogs[compteur]._cible].GetComponent<MovingText>().DisplayBulle(true); //On affiche la bulle
			
			if(tabDialogs[compteur]._launchAnim == 1){ //Si le dialogue lance une animation de cut scene
				StartCoroutine(_manager.WaitPause(0, "TextDebut", false));
			}
				compteur++;
		}
	}

	private IEnumerator EndSoonBulles(float timeWait, int oldCompteur) {
		yield return new WaitForSeconds(timeWait);
		if(compteur == oldCompteur){ //Si le compteur n'a pas changé pendant qu'on était en coroutine
			PassBulle();
		}
	}

	/// <summary>
	/// Closes line cpt's mouth after the wait unless FermeBouche already did. For Brain it also
	/// resets Expression to 0, except when it is 4 or 5.
	/// </summary>
	private IEnumerator WaitBouche(int cpt, float valueWait) {
		yield return new WaitForSeconds(valueWait);
		if(!(bool)_listBool[cpt]){
			if(tabPersos[tabDialogs[cpt]._cible].name == "Brain" && tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().GetInteger("Expression") != 4 && tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().GetInteger("Expression") != 5)
				tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>()[tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("Expression",0);
			tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche",0);
		}
	}

	//Fonction pour fermer la bouche
	private void FermeBouche(int cpt){
		// _listBool holds nbDialog entries, so an index equal to nbDialog is clamped to the last
		// line.
		if(cpt == nbDialog)
			cpt--;
		tabPersos[tabDialogs[cpt]._cible].GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche",0);
		// Entries are never reset to false, so after ChangeDialog the same flags are reused by
		// index.
		_listBool[cpt] = true;
	}

	//On permet de set la var displayText de l'exterieur
	public void SetDisplay(bool value){
		displayText = value;
        // Off stops IsDialog on every registered speaker. On only clears isLast, and the next line
        // appears on the next GoDialog call.
        if(!value){
			foreach(KeyValuePair<string, GameObject> item in tabPersos){
					item.Value.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetBool("IsDialog",value);
			}
        } else {
			isLast = false;
        }
	}

	//Expain by itself
	public void setTab(string name, GameObject cible){
		tabPersos[name] = cible;
		// Points the canvas at cible's fourth-from-last Transform, so cible needs at least four
		// Transforms, counting itself.
		GameObject.Find("CanvasDialogue"+name).GetComponent<MovingText>().target = cible.GetComponentsInChildren<Transform>()[cible.GetComponentsInChildren<Transform>().Length-4].gameObject;
	}

    /// <summary>
    /// Stays pending until displayText is true, then triggers one GoDialog.
    /// </summary>
    public void setDialogCutscene(bool value){
        _dialogCutscene = value;
    }

	public bool GetDisplay(){
		return displayText;
	}

}
