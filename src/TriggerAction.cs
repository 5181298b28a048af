/*
 * Holds a single integer order value set on the object, with no behaviour of its own.
 */
using UnityEngine;

public class TriggerAction : MonoBehaviour 
{
	public int order;
}
