using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using XboxCtrlrInput;
/// <summary>
/// The dialog runs in a cycle on _type: 0 announce, 1 question, 2 comment, 3 answer, then back to
/// 0.
/// </summary>
public class DialogBrain : MonoBehaviour
{
    //Variables publics
    public Canvas _canvasBulle;
    public GameObject _restart;
    public GameObject _restart2;
    public GameObject _startFin;
    //Variables privés
    private GameObject target;
    //Contenu a "imprimer"
    private string _content;
    //Type de "dialogue" qui doit etre imprimés (1:question; 2:réponse; 3:commentaire)
    private int _type;

    private int _numQuestionChosen;
    private int _score;

    private bool _canPass;
    private bool _questionOK;

    //Listes des questions déja posés, commentaires et réponses affichées au préalable
    public List<int> listanswers, listquestions, listcomments, listTemp;

    //Variable stockant le nombre de quuestions, réponses etc...
    private int _nbMaxQ = 10;

    //Permet de gérer l'affichage de la première question
    private bool _firstQuestion = true;

    //######################################### Régal des fonctions

    /// <summary>
    /// Fonction Start
    /// </summary>
    void Start()
    {
        
        //Décider quel position sera ciblé par le "target" (le point de projection), on insite sur le fait que ça soit le target
        target = (gameObject.GetComponentsInChildren<Transform>())[3].gameObject;


        //Initialisation des listes, on peux mettre dans l'update initialis
        listanswers = new List<int>(0);
        // Each list holds numbers from 1 to _nbMaxQ that have already been shown, so they are not
        // picked again.
        listquestions = new List<int>(0);
        listcomments = new List<int>(0);
        listTemp = new List<int>(0);
    }

    /// <summary>
    /// Fonction update
    /// </summary>
    void Update()
    {
        //On test si c'est possible d'effectuer l'évenement suivant
       if(!_firstQuestion && _questionOK)
        {   
            //Si la touche de validation est pressée...
            if (InputManager.instance.validateKeyWithoutA || InputManager.instance.jumpKey)
            {
                //Si la question n'est pas une réponse ou est une réponse finale...
                if (_canPass == true)
                {
                    //On lance la fonction contenu avec le même paramètre de contenu (_type)
                    ChooseContent(_type);
                }
                //Si la question est une réponse...
                else
                {
                    //Après un commentaire, on active le restart
                    if (_type == 3)
                    {
                        _restart.SetActive(true);
                    }

                    //Après une réponse, on détruit le personnage s'il y a eu assez de questions, sinon on active le second restart
                    if (_type == 0)
                    {
                        // More than 5 questions means the answer just shown was the last one, and
                        // the character is removed instead of offering a restart.
                        if (GameObject.Find("QuestionController").GetComponent<QuestionController>().GetNbQuestions() > 5)
                        {
                            Destroy(Bibliotheque.bibliotheque["character"].gameObject);
                        }
                        else
                        {
                            _restart2.SetActive(true);
                        }
                    }
                    
                    //On met à false la question (empèche de rappuyer la touche de validation)
                    _questionOK = false;

                    //On désactive le canvas => La bulle ne se forme plus disparaît
                    _canvasBulle.enabled = false;
                }
            }
        }

    }

    /// <summary>
    /// Fonction projetant la boite de texte au dessus du cerveau
    /// </summary>
    void LaunchBulle()
    {
        //On change l'expression du cerveau pendant qu'il parle
        transform.GetComponentsInChildren<Transform>()[transform.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", 1);
        // The talking expression lasts 1 second, whatever the length of the text.
        StartCoroutine(WaitBouche(1));

        //Variable étrange qui permet d'avoir la scale du cerveau (une constante?)
        Vector3 newScale = transform.localScale;

        //jouer le son de la bulle
        SoundScript.instance.PlaySound("cerveauVoice", 0.3f, 0, true);

        //On enléve la variable content dans le texte à imprimer
        _canvasBulle.GetComponentInChildren<Text>().text =  _content;

        //On change la position du canvas qui correspond à la bulle de parole avec les coordonnées du target (dans le HIERARCHY)
        _canvasBulle.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z - 5);

        //On affiche le Canvas du cerveau correspondant à la bulle de parole
        _canvasBulle.enabled = true;

    }

    /// <summary>
    /// Remet l'expression normale du cerveau après un délai
    /// </summary>
    IEnumerator WaitBouche(float valueWait)
    {
        yield return new WaitForSeconds(valueWait);
        transform.GetComponentsInChildren<Transform>()[transform.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", 0);
    }

    //Fonction principale de l'onject DialogBrain
    //On choisit le type du dialogue (Question{0}, réponse{1} ou commentaire{2}) et un paramètre NumAnswer = 0 qui permet de savoir si la réponse est juste ou pas
    public void ChooseContent(int typeContent, int numAnswer = 0)
    {

        // The bubble accepts input again; only the end branch in case 3 turns this back off.
        _questionOK = true;
        switch (typeContent)
        {
            //On choisit le message d'annonce de la question dans notre fichier de localisation
            //nextquestion remplace la première question
            case 0:
                if (_firstQuestion == true)
                {
                    _content = SmartLocalization.LanguageManager.Instance.GetTextValue("brain_firstQuestion");
                    _firstQuestion = false;
                }
                else if (GameObject.Find("QuestionController").GetComponent<QuestionController>().GetNbQuestions() > 4)
                {
                    _content = SmartLocalization.LanguageManager.Instance.GetTextValue("brain_lastQuestion");
                }
                else
                {
                    _content = SmartLocalization.LanguageManager.Instance.GetTextValue("brain_nextQuestion");

                }
                //On met à true la variable, autorisant l'enchainement entre les réponses dans l'update
                _canPass = true;

                break;
            //On choisit que notre vriable prend des valeurs de "question1..11" dans notre fichier de localisation
            case 1:
                //On teste si la question n'a pas deja été choisie
                do {
                    // Random.Range with int arguments excludes the maximum, so + 1 gives numbers
                    // from 1 to _nbMaxQ.
                    _numQuestionChosen = UnityEngine.Random.Range(1, _nbMaxQ + 1);
                    if (!listTemp.Contains(_numQuestionChosen)) { listTemp.Add(_numQuestionChosen); }
                } while (listquestions.Contains(_numQuestionChosen) && listTemp.Count < _nbMaxQ);
                if (!listquestions.Contains(_numQuestionChosen)) { listquestions.Add(_numQuestionChosen); }

                //On l'affiche (en vrai on l'affiche depuis le localisation
                _content = SmartLocalization.LanguageManager.Instance.GetTextValue("brain_" + _numQuestionChosen.ToString() + "_question");

                //On autorise à passer au commentaire
                _canPass = true;

                break;
            //Affichage du commentaire
            case 2:
                //Même processus que pour la question, avec la liste des commentaires
                do {
                    numAnswer = UnityEngine.Random.Range(1, _nbMaxQ + 1);
                    if (!listTemp.Contains(numAnswer)) { listTemp.Add(numAnswer); }
                } while (listcomments.Contains(numAnswer) && listTemp.Count < _nbMaxQ);
                if (!listcomments.Contains(numAnswer)) { listcomments.Add(numAnswer); }

                _content = SmartLocalization.LanguageManager.Instance.GetTextValue("BrainComment_q_" + numAnswer.ToString());

                //Empeche de pouvoir enchainer en bouclant (on voulait qu'il dise le message "question" avant)
                _canPass = false;

                //Affichage de la question active
                GameObject.Find("QuestionController").GetComponent<QuestionController>().DisplayQuestion(_numQuestionChosen);

                break;

            case 3:

                //Pareil que dans le case nb2, choisit une réponse voulue
                do {
                    numAnswer = UnityEngine.Random.Range(1, _nbMaxQ + 1);
                    if (!listTemp.Contains(numAnswer)) { listTemp.Add(numAnswer); }
                } while (listanswers.Contains(numAnswer) && listTemp.Count < _nbMaxQ);
                if (!listanswers.Contains(numAnswer)) { listanswers.Add(numAnswer); }

                //Si assez de questions ont été posées, on lance la fin
                if (GameObject.Find("QuestionController").GetComponent<QuestionController>().GetNbQuestions() > 5)
                {
                    _startFin.SetActive(true);
                    _questionOK = false;
                    return;
                }

                _content = SmartLocalization.LanguageManager.Instance.GetTextValue("BrainComment_a_" + numAnswer.ToString());


                //On bloque la possibilité de passer
                _canPass = false;

                //On elève les messages dans le canvasdesquestions
                GameObject.Find("QuestionController").GetComponent<QuestionController>().CleanQuestion();

                break;
        }

        //On reset la liste
        listTemp.Clear();
        //On "imprime" la bulle de texte
        LaunchBulle();
        // _type follows the displayed step, so Update continues from the right case whatever type
        // was passed in.
        _type++;
        if (_type > 3) { _type = 0; }
    }
}
