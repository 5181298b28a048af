using System.Collections.Generic;
using Clipper2Lib;
using UnityEngine;

/// <summary>
/// Beside ClipView: unites the blocks' polygons (Clipper2) and gives the level one polygon
/// collider with a path per outline.
/// </summary>
public class ClipController : MonoBehaviour
{
    public List<List<Vector2>> UniteCollisionPolygons(List<List<Vector2>> polygons)
    {
        PathsD subject = new PathsD();
        foreach (List<Vector2> polygon in polygons)
        {
            // ClipView adds an empty list after each polygon.
            if (polygon.Count < 3) continue;
            PathD path = new PathD();
            foreach (Vector2 point in polygon) path.Add(new PointD(point.x, point.y));
            subject.Add(path);
        }
        List<List<Vector2>> merged = new List<List<Vector2>>();
        foreach (PathD path in Clipper.Union(subject, FillRule.NonZero))
        {
            List<Vector2> outline = new List<Vector2>();
            foreach (PointD point in path) outline.Add(new Vector2((float)point.x, (float)point.y));
            merged.Add(outline);
        }
        return merged;
    }

    // The outlines are in world space, so the collider goes on a new object at the origin.
    public void CreateLevelCollider(List<List<Vector2>> merged)
    {
        PolygonCollider2D levelCollider = new GameObject("LevelCollider").AddComponent<PolygonCollider2D>();
        levelCollider.pathCount = merged.Count;
        for (int i = 0; i < merged.Count; i++)
        {
            levelCollider.SetPath(i, merged[i].ToArray());
        }
    }
}
