/*
 * Draws a curved path in the editor. It samples a Catmull-Rom tween through the intermediate
 * points and the end point, then writes the samples into the LineRenderer. Drawing happens only
 * while genPath is on, and genPath is forced off when the game plays, so the line is drawn only in
 * the editor.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PathLineCreator : MonoBehaviour
{
	public Transform startObject;
	public Transform[] IntermediateObject;
	public Transform endObject;
	public LineRenderer pathRenderer;

	public bool genPath;

	public void Awake()
	{
		if(Application.isPlaying)
		{
			genPath = false;
		}
	}
	
	public void Update()
	{
		if(genPath && startObject != null && endObject != null)
		{
			Vector3[] p = getEditorPath();
			if (p == null)
				return;
			pathRenderer.positionCount = p.Length;
			pathRenderer.SetPositions(p);
		}
	}
	
	public void setGrayscale()
	{
		foreach(Transform t in IntermediateObject)
		{
			t.gameObject.AddComponent<_2dxFX_GrayScale>();
		}
	}
	
	Vector3[] getEditorPath()
	{
		// DOPath starts from this transform's current position, which getRealPath has just moved
		// to startObject. That is how the start point becomes part of the curve.
		Tweener tween = transform.DOPath(getRealPath(), 0f, PathType.CatmullRom, PathMode.TopDown2D, 20).Pause();
		tween.ForceInit();
		List<Vector3> lst = new List<Vector3>();

		float times = 300;	
		for(int i =0; i <= times; i++)
		{
			// This reduces to i / 300, so the 301 samples run from 0 to 1 inclusive. For example,
			// i = 150 gives 0.5, the middle of the path.
			float pct = (i * 100 / times) / 100;

			Vector3 pos = tween.PathGetPoint(pct);
			// The fixed z of -1 is applied to every sample, whatever the depth of the points.
			pos.z = -1;
			
			lst.Add(pos);
		}
		tween.Kill();
		return lst.ToArray();
	}
	
	public Vector3[] getRealPath()
	{
		List<Vector3> path = new List<Vector3>();
		// Moving the object here is a side effect that getEditorPath relies on for the path's
		// start.
		gameObject.transform.position = startObject.transform.position;
		foreach(Transform t in IntermediateObject)
		{
			path.Add(t.position);
		}
		path.Add(endObject.position);
		return path.ToArray();
	}
}
