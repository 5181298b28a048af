using UnityEngine;

/// <summary>
/// On the parent of a Trog visual: sets the expression of the animated sprite, its last child.
/// </summary>
public class LaunchAnimTrog : MonoBehaviour
{
    public void ChangeExpression(int value)
    {
        GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>().SetInteger("Expression", value);
    }
}
