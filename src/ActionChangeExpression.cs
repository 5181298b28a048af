/*
 * Sets the integer "Expression" parameter of a character's Animator as one cutscene step.
 * ActionChangeExpressionData.Launch passes its stored values to ChangeExpression through the
 * "cinematicScripts" object, which keeps the last cible and number in its own fields.
 */
using UnityEngine;

public class ActionChangeExpression : MonoBehaviour
{
    private GameObject _cible;
    private int _numExp;

    public void ChangeExpression(int numCutscene, GameObject cible, int numExp, bool suite = false, float pause = 0)
    {
        _cible = cible;
        _numExp = numExp;
        // GetComponentsInChildren lists the root first and then its active descendants
        // depth-first, so the last entry is the deepest, last-ordered descendant. That object must
        // carry an Animator.
        _cible.GetComponentsInChildren<Transform>()[cible.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", _numExp);

        // For the object named "vridniX", the Animator of the first entry after the root (index 1)
        // gets IsDialog false for expression 0 and true for any other number, such as 3.
        if (_cible.name == "vridniX")
        {
            if (_numExp == 0)
            {
                _cible.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetBool("IsDialog", false);
            }
            else
            {
                _cible.GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Animator>().SetBool("IsDialog", true);
            }
        }

        if (suite)
        {
            StartCoroutine(GameObject.Find("Manager_" + numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause, "Change Expression"));
        }
    }

    [System.Serializable]
    public class ActionChangeExpressionData : ActionCinematic
    {
        public int _numExp;
        public ActionChangeExpressionData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }

        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeExpression>().ChangeExpression(_numCutscene, _cible, _numExp, _suite, _pause);
        }
    }
}
