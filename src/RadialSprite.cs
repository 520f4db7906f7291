using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A flat octagon in its own xy plane, filled clockwise from the top up to RadialSpriteProgress
/// (0..1) in RadialSpriteColor. The mesh is built again whenever either changes.
/// </summary>
public class RadialSprite : MonoBehaviour
{
	/// <summary>
	/// The distance from the centre to a corner.
	/// </summary>
	public float radius = 1f;

	private Color32 radialSpriteColor = new Color32(255, 255, 255, 255);

	private float radialSpriteProgress = 1f;

	private Mesh mesh;

	public Color32 RadialSpriteColor
	{
		get
		{
			return radialSpriteColor;
		}
		set
		{
			radialSpriteColor = value;
			UpdateMesh();
		}
	}

	public float RadialSpriteProgress
	{
		get
		{
			return radialSpriteProgress;
		}
		set
		{
			// a progress that is not a number (0 / 0) shows nothing
			radialSpriteProgress = float.IsNaN(value) ? 0f : Mathf.Clamp01(value);
			UpdateMesh();
		}
	}

	void Awake()
	{
		mesh = new Mesh();
		mesh.name = "RadialSpriteMesh";
		GetComponent<MeshFilter>().mesh = mesh;

		UpdateMesh();
	}

	/// <summary>
	/// A triangle fan from the centre over the outline, from the top (90 degrees) clockwise to the
	/// progress angle, with a point at every corner on the way.
	/// </summary>
	private void UpdateMesh()
	{
		if (mesh == null)
		{
			return;
		}

		float endAngle = 90f - radialSpriteProgress * 360f;

		List<Vector3> vertices = new List<Vector3>();
		vertices.Add(Vector3.zero);
		vertices.Add(OutlinePoint(90f));

		// corners lie at 67.5, 22.5, -22.5 ... degrees
		for (float corner = 67.5f; corner > endAngle; corner -= 45f)
		{
			vertices.Add(OutlinePoint(corner));
		}
		vertices.Add(OutlinePoint(endAngle));

		List<int> triangles = new List<int>();
		Color32[] colors = new Color32[vertices.Count];
		colors[0] = radialSpriteColor;
		for (int i = 1; i < vertices.Count; i++)
		{
			colors[i] = radialSpriteColor;
			if (i + 1 < vertices.Count && radialSpriteProgress > 0f)
			{
				triangles.Add(0);
				triangles.Add(i);
				triangles.Add(i + 1);
			}
		}

		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.colors32 = colors;
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateNormals();
	}

	/// <summary>
	/// The point of the outline in the given direction: the faces' normals point at 90 + 45k degrees.
	/// </summary>
	private Vector3 OutlinePoint(float angle)
	{
		float apothem = radius * Mathf.Cos(22.5f * Mathf.Deg2Rad);
		float faceNormal = 90f + 45f * Mathf.Round((angle - 90f) / 45f);
		float distance = apothem / Mathf.Cos((angle - faceNormal) * Mathf.Deg2Rad);

		return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * distance, Mathf.Sin(angle * Mathf.Deg2Rad) * distance, 0f);
	}
}
