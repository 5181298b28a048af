/*
 * At Start, turns each child's PolygonCollider2D into a list of world points by adding the child's
 * position to every local point; rotation and scale are not applied. On Return, ClipController
 * unites these lists into one level collider, and the children's own colliders are then destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ClipView : MonoBehaviour {
    public List<List<Vector2>> _polygons;
    public GameObject          _parent;

	void Start () {

        _polygons = new List<List<Vector2>>();

        // Index 0 of GetComponentsInChildren is _parent itself, hence i + 1 and Length - 1. Each
        // pass also appends an extra list, so child i fills _polygons[i] and the second half of
        // the list stays empty.
        for (int i = 0; i < _parent.GetComponentsInChildren<Transform>().Length - 1; i++) {
            _polygons.Add(new List<Vector2>());
            for (int j = 0; j < (_parent.GetComponentsInChildren<Transform>()[i + 1].GetComponent<PolygonCollider2D>().points.Length); j++) {
                _polygons[i].Add(new Vector2(_parent.GetComponentsInChildren<Transform>()[i + 1].GetComponent<PolygonCollider2D>().points[j].x + _parent.GetComponentsInChildren<Transform>()[i + 1].position.x,
                                            _parent.GetComponentsInChildren<Transform>()[i + 1].GetComponent<PolygonCollider2D>().points[j].y + _parent.GetComponentsInChildren<Transform>()[i + 1].position.y));
            }
            _polygons.Add(new List<Vector2>());
        }
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Return)) {
            ClipController clipControler = GetComponent<ClipController>();

            clipControler.CreateLevelCollider(clipControler.UniteCollisionPolygons(_polygons));
            for (int i = 0; i < _parent.GetComponentsInChildren<Transform>().Length - 1; i++) {
                Destroy(_parent.GetComponentsInChildren<Transform>()[i + 1].GetComponent<PolygonCollider2D>());
            }
        }
	}
}
