/*
 * Builds a flat band mesh of width WidthRad in the XZ plane that runs from the first CurveList
 * point, around each middle point as an arc whose inner edge has that point's InnerRadList radius,
 * to the last point, whose ends are circles of radius WidthRad/2. Start finds the points where a
 * line touches each pair of neighbouring circles and turns them into a start angle and signed turn
 * per middle circle in bodList and degList. MakeMesh then writes vertices, triangles and UVs into
 * one Mesh on the MeshFilter. In DebugMode, Update repeats all of this each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurveMaker : MonoBehaviour
{
	/// <summary>
	/// These lists are read together by index: AspectList needs one entry per segment (Count-1),
	/// and InnerRadList entries 1 to Count-2 give the middle circles' radii.
	/// </summary>
	public List<Transform> CurveList = new List<Transform>();
	public List<Transform> AspectList = new List<Transform>();
	public List<float> InnerRadList = new List<float>();
	public float WidthRad;
	public bool DebugMode;
	//--- private---
	private List<Vector2> touchPoints = new List<Vector2>();
	private float[] bodList;
	private float[] degList;
	public float beginOffsetDegree;
	public float intervalDegree = 5;
	public float degree = 180;
	public float radius = 1;
	public float innerRadius = 0.6f;
	private Vector2 uvCenter = new Vector2 (0.5f, 0.5f);
	private float uvRadius = 0.5f; 

	//--------------------------------------------

	private Mesh mesh;

	private MeshFilter meshFilter;

	private Vector3[] vertices;

	private int[] triangles;

	private Vector2[] uvs;

	private int max_count;

	private int max_vertex;

	// Use this for initialization
	void Start ()
	{
		Vector2[] allTouchPoints = new Vector2[2];
		// End segments use a tangent that crosses between the circles (isOuter false), middle
		// segments one that keeps both circles on the same side, and AspectList[i] picks between
		// mirror-image lines.
		for (int i = 0; i < CurveList.Count - 1; i++) {
			if (i == 0) {
				allTouchPoints = GetTouchPoints (Vec3to2xz (CurveList [i].position), Vec3to2xz (CurveList [i + 1].position), WidthRad / 2, i == CurveList.Count - 2 ? WidthRad / 2 : InnerRadList [i + 1], Vec3to2xz (AspectList [i].position), false); 
			} else if (i == CurveList.Count - 2) {
				allTouchPoints = GetTouchPoints (Vec3to2xz (CurveList [i + 1].position), Vec3to2xz (CurveList [i].position), WidthRad / 2, InnerRadList [i], Vec3to2xz (AspectList [i].position), false); 
			} else {
				allTouchPoints = GetTouchPoints (Vec3to2xz (CurveList [i].position), Vec3to2xz (CurveList [i + 1].position), InnerRadList [i], InnerRadList [i + 1], Vec3to2xz (AspectList [i].position), true); 
			}
			// The last segment was solved with its circles swapped, so its pair is reversed back;
			// touchPoints[2k] then lies on CurveList[k]'s circle and touchPoints[2k+1] on
			// CurveList[k+1]'s.
			if (i == CurveList.Count - 2 && i > 0) {
				touchPoints.Add (allTouchPoints [1]);
				touchPoints.Add (allTouchPoints [0]);
			} else {
				touchPoints.Add (allTouchPoints [0]);
				touchPoints.Add (allTouchPoints [1]);
			}
			if (float.IsNaN (allTouchPoints [0].y)) {
				Debug.Log ("ERROR");
			} else {
				Debug.Log (string.Empty + i + "vec1" + allTouchPoints [0]);
				Debug.Log (string.Empty + i + "vec2" + allTouchPoints [1]);
			}
		}
		bodList = new float[CurveList.Count - 2];
		degList = new float[CurveList.Count - 2];
		// For middle circle i+1, bodList gets the angle of the point leaving it
		// (touchPoints[2+2i]) and degList the turn to the point where the previous segment arrives
		// (touchPoints[1+2i]); angles are 90 - atan2(z, x) in degrees, so an offset of (0,1) gives
		// 0 and (1,0) gives 90, matching MakeMesh's sin/cos placement.
		for (int i = 0; i < bodList.Length; i++) {
			//begin
			var vec = touchPoints [2 + i * 2] - Vec3to2xz (CurveList [1 + i].position);
			bodList [i] = Mathf.Atan2 (vec.y, vec.x);
			bodList [i] *= Mathf.Rad2Deg;
			bodList [i] = 90.0f - bodList [i];
			Debug.Log (string.Empty + i + "x" + vec.x);
			//end
			vec = touchPoints [1 + i * 2] - Vec3to2xz (CurveList [1 + i].position);
			degList [i] = Mathf.Atan2 (vec.y, vec.x);
			degList [i] *= Mathf.Rad2Deg;
			degList [i] = 90.0f - degList [i];
			Debug.Log (string.Empty + i + "deg" + degList [i]);
			degList [i] = degList [i] - bodList [i];
			//変化分
			if (degList [i] < -180) {
				degList [i] += 360;
			}
			if (degList [i] > 180) {
				degList [i] -= 360;
			}
			if (bodList [i] < -180) {
				bodList [i] += 360;
			}
			if (bodList [i] > 180) {
				bodList [i] -= 360;
			}
			Debug.Log (string.Empty + i + "x" + vec.x);
			Debug.Log (string.Empty + i + "dod" + bodList [i]);
			Debug.Log (string.Empty + i + "deg" + degList [i]);
		}
		mesh = new Mesh ();
		meshFilter = (MeshFilter)GetComponent ("MeshFilter");
		max_count = (int)((degree / 360) + 1);
		max_vertex = max_count * 6;
		vertices = new Vector3[max_count];
		triangles = new int[max_vertex];
		uvs = new Vector2[max_count];
		MakeMesh ();
		for (int i = 0; i < vertices.Length; i++) {
			Debug.Log ("ver" + i + ":" + vertices [i]);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// touchPoints must be cleared first because the loop below appends to it.
		if (!DebugMode) {
			return;
		}
		Vector2[] allTouchPoints = new Vector2[2];
		if (touchPoints.Count > 0) {
			touchPoints.Clear ();
		}
		for (int i = 0; i < CurveList.Count - 1; i++) {
			if (i == 0) {
				allTouchPoints = GetTouchPoints (Vec3to2xz (CurveList [i].position), Vec3to2xz (CurveList [i + 1].position), WidthRad / 2, i == CurveList.Count - 2 ? WidthRad / 2 : InnerRadList [i + 1], Vec3to2xz (AspectList [i].position), false); 
			} else if (i == CurveList.Count - 2) {
				allTouchPoints = GetTouchPoints (Vec3to2xz (CurveList [i + 1].position), Vec3to2xz (CurveList [i].position), WidthRad / 2, InnerRadList [i], Vec3to2xz (AspectList [i].position), false); 
			} else {
				allTouchPoints = GetTouchPoints (Vec3to2xz (CurveList [i].position), Vec3to2xz (CurveList [i + 1].position), InnerRadList [i], InnerRadList [i + 1], Vec3to2xz (AspectList [i].position), true); 
			}
			if (i == CurveList.Count - 2 && i > 0) {
				touchPoints.Add (allTouchPoints [1]);
				touchPoints.Add (allTouchPoints [0]);
			} else {
				touchPoints.Add (allTouchPoints [0]);
				touchPoints.Add (allTouchPoints [1]);
			}
			if (float.IsNaN (allTouchPoints [0].y)) {
				Debug.Log ("ERROR");
			} else {
				Debug.Log (string.Empty + i + "vec1" + allTouchPoints [0]);
				Debug.Log (string.Empty + i + "vec2" + allTouchPoints [1]);
			}
		}
		bodList = new float[CurveList.Count - 2];
		degList = new float[CurveList.Count - 2];
		for (int i = 0; i < bodList.Length; i++) {
			//begin
			var vec = touchPoints [2 + i * 2] - Vec3to2xz (CurveList [1 + i].position);
			bodList [i] = Mathf.Atan2 (vec.y, vec.x);
			bodList [i] *= Mathf.Rad2Deg;
			bodList [i] = 90.0f - bodList [i];
			Debug.Log (string.Empty + i + "x" + vec.x);
			//end
			vec = touchPoints [1 + i * 2] - Vec3to2xz (CurveList [1 + i].position);
			degList [i] = Mathf.Atan2 (vec.y, vec.x);
			degList [i] *= Mathf.Rad2Deg;
			degList [i] = 90.0f - degList [i];
			Debug.Log (string.Empty + i + "deg" + degList [i]);
			degList [i] = degList [i] - bodList [i];
			//変化分
			if (degList [i] < -180) {
				degList [i] += 360;
			}
			if (degList [i] > 180) {
				degList [i] -= 360;
			}
			if (bodList [i] < -180) {
				bodList [i] += 360;
			}
			if (bodList [i] > 180) {
				bodList [i] -= 360;
			}
			Debug.Log (string.Empty + i + "x" + vec.x);
			Debug.Log (string.Empty + i + "dod" + bodList [i]);
			Debug.Log (string.Empty + i + "deg" + degList [i]);
		}
		MakeMesh ();
	}

	void MakeMesh ()
	{
		// degSum counts arc steps over all middle circles: each turn splits into intervalDegree
		// steps, plus one for any remainder, e.g. 12 degrees at 5 gives 2 + 1 = 3.
		int degSum = 0;
		for (int i = 0; i < degList.Length; i++) {
			float degree = degList [i];
			if (degree > 360) {
				degree = 360;
			} else if (degree < -360) {
				degree = -360;
			} 
			var intervalUpdate = Mathf.Abs (intervalDegree);
			degSum += (int)(Mathf.Abs (degList [i]) / intervalUpdate); 
			if (degree % intervalDegree != 0) {
				degSum++;
			}
		}
		// Each circle adds forTimes + 1 inner/outer vertex pairs and each end two vertices, so one
		// circle of 3 steps gives 8 + 4 = 12; quads are one per pair plus a closing one, giving (3
		// + 1 + 1) * 6 = 30 indices.
		var verCoun = degSum * 2 + 2 * degList.Length + 4;
		var triCoun = (degSum + degList.Length + 1) * 6;
		if (vertices.Length != verCoun) {
			// Clearing first drops the old triangle indices, so assigning a shorter vertex array
			// below is not rejected for out-of-range indices.
			mesh.Clear ();
			vertices = new Vector3[verCoun];
			triangles = new int[triCoun];
			uvs = new Vector2[verCoun];
		}
		//begin
		Vector2 vec = touchPoints [1] - touchPoints [0];
		vec = new Vector2 (vec.y, -vec.x);
		vec /= vec.magnitude;
		//外側
		if ((Vec3to2xz (CurveList [0].position) - (touchPoints [0] + vec)).magnitude > (Vec3to2xz (CurveList [0].position) - (touchPoints [0] - vec)).magnitude) {
			vec *= -1;
		} 

		vec = touchPoints [0] + vec * WidthRad;
		vertices [1] = new Vector3 (vec.x, CurveList [0].position.y, vec.y);
		vertices [0] = new Vector3 (touchPoints [0].x, CurveList [0].position.y, touchPoints [0].y);
		uvs [0].x = 0.0f;
		uvs [0].y = 0.0f;
		uvs [1].x = 0;
		uvs [1].y = 1;
		//変化量参照
		int startVerIndex = 2;
		int sectorIndex = 0;
		int lastVerVariation = 2;

		for (int i = 0; i < degList.Length; i++) {
			float degree = degList [i];
			if (degree > 360) {
				degree = 360;
			} else if (degree < -360) {
				degree = -360;
			} 
			var intervalUpdate = Mathf.Abs (intervalDegree);
			int forTimes = (int)(Mathf.Abs (degList [i]) / intervalUpdate);
			if (degree % intervalDegree != 0) {
				forTimes++;
			}
			if (degree > 180) {
				degree -= 360;
			}
			float offsetDegree = bodList [i];
			float endDegree = offsetDegree + degree;
			if (offsetDegree > endDegree) {
				intervalUpdate *= -1;
			}
			float degreeRad = offsetDegree;
			// UVs map the ring onto a disc of radius 0.5 about (0.5, 0.5), with the inner edge
			// shrunk in proportion, e.g. inner radius 1 and width 1 give 0.25.
			float uvUpdateRadius = uvRadius * (InnerRadList [i + 1] / (InnerRadList [i + 1] + WidthRad));
			//内側
			int updatedSum = startVerIndex;
			// Even indices are inner and odd outer; the last pass snaps to endDegree so a leftover
			// partial step ends exactly at the tangent angle.
			for (int j = 0; j <= forTimes; j++) {
				if (j == forTimes) {
					degreeRad = endDegree;
				}
				float rad = Mathf.Deg2Rad * degreeRad;
				float cos = Mathf.Cos (rad);
				float sin = Mathf.Sin (rad);
				int innerVer = updatedSum;
				int outerVer = updatedSum + 1;
				Debug.Log ("m" + verCoun);
				Debug.Log (innerVer);
				vertices [innerVer].x = sin * InnerRadList [i + 1];	
				vertices [innerVer].y = 0.0f;
				vertices [innerVer].z = cos * InnerRadList [i + 1];
				vertices [innerVer] += CurveList [i + 1].position;
				//外側
				vertices [outerVer].x = sin * (InnerRadList [i + 1] + WidthRad);	
				vertices [outerVer].y = 0.0f;
				vertices [outerVer].z = cos * (InnerRadList [i + 1] + WidthRad);
				vertices [outerVer] += CurveList [i + 1].position;
				uvs [innerVer].x = uvCenter.x + sin * uvUpdateRadius;
				uvs [innerVer].y = uvCenter.y + cos * uvUpdateRadius;
				uvs [outerVer].x = uvCenter.x + sin * uvRadius;
				uvs [outerVer].y = uvCenter.y + cos * uvRadius;
				updatedSum += 2;
				degreeRad += intervalUpdate;
			}
			//始点
			triangles [6 * sectorIndex] = startVerIndex - lastVerVariation + 1;
			triangles [6 * sectorIndex + 1] = startVerIndex - lastVerVariation;
			triangles [6 * sectorIndex + 2] = updatedSum - 2;
			LookUpper (6 * sectorIndex);
			triangles [6 * sectorIndex + 3] = updatedSum - 2;
			triangles [6 * sectorIndex + 4] = updatedSum - 1;
			triangles [6 * sectorIndex + 5] = startVerIndex - lastVerVariation + 1;
			LookUpper (6 * sectorIndex + 3);
			sectorIndex++;
			//始点以外
			for (int j = 0; j < forTimes; j++) {
				// 2 * sectorIndex equals the current arc vertex because every circle adds one quad
				// per vertex pair; for the first circle, sector 1 joins pairs 2,3 and 4,5.
				triangles [6 * sectorIndex] = 2 * sectorIndex;
				triangles [6 * sectorIndex + 1] = 2 * sectorIndex + 1;
				triangles [6 * sectorIndex + 2] = 2 * sectorIndex + 3;
				LookUpper (6 * sectorIndex);
				triangles [6 * sectorIndex + 3] = 2 * sectorIndex + 3;
				triangles [6 * sectorIndex + 4] = 2 * sectorIndex + 2;
				triangles [6 * sectorIndex + 5] = 2 * sectorIndex;
				LookUpper (6 * sectorIndex + 3);
				sectorIndex++;	
			}
			//終点
			if (i == degList.Length - 1) {
				vec = touchPoints [touchPoints.Count - 1] - touchPoints [touchPoints.Count - 2];
				vec = new Vector2 (vec.y, -vec.x);
				vec /= vec.magnitude;
				//外側
				if ((Vec3to2xz (CurveList [CurveList.Count - 1].position) - (touchPoints [touchPoints.Count - 1] + vec)).magnitude > (Vec3to2xz (CurveList [CurveList.Count - 1].position) - (touchPoints [touchPoints.Count - 1] - vec)).magnitude) {
					vec *= -1;
				} 
				vec = touchPoints [touchPoints.Count - 1] + vec * WidthRad;
				vertices [updatedSum + 1] = new Vector3 (vec.x, CurveList [CurveList.Count - 1].position.y, vec.y);
				vertices [updatedSum] = new Vector3 (touchPoints [touchPoints.Count - 1].x, CurveList [CurveList.Count - 1].position.y, touchPoints [touchPoints.Count - 1].y);
				uvs [updatedSum].x = 0.0f;
				uvs [updatedSum].y = 0.0f;
				uvs [updatedSum + 1].x = 0;
				uvs [updatedSum + 1].y = 1;
				triangles [6 * sectorIndex] = startVerIndex + 1;
				triangles [6 * sectorIndex + 1] = startVerIndex;
				triangles [6 * sectorIndex + 2] = 2 * sectorIndex + 2;	
				LookUpper (6 * sectorIndex);
				triangles [6 * sectorIndex + 3] = 2 * sectorIndex + 2;
				triangles [6 * sectorIndex + 4] = 2 * sectorIndex + 3;
				triangles [6 * sectorIndex + 5] = startVerIndex + 1;
				LookUpper (6 * sectorIndex + 3);
				//end
			}
			//lastVer参照を更新
			lastVerVariation = updatedSum - startVerIndex;
			startVerIndex = updatedSum;
		}
		//if only a curve
		if (degList.Length < 1) {
			vec = touchPoints [touchPoints.Count - 1] - touchPoints [touchPoints.Count - 2];
			vec = new Vector2 (vec.y, -vec.x);
			vec /= vec.magnitude;
			//外側
			if ((Vec3to2xz (CurveList [CurveList.Count - 1].position) - (touchPoints [touchPoints.Count - 1] + vec)).magnitude > (Vec3to2xz (CurveList [CurveList.Count - 1].position) - (touchPoints [touchPoints.Count - 1] - vec)).magnitude) {
				vec *= -1;
			} 
			vec = touchPoints [touchPoints.Count - 1] + vec * WidthRad;
			vertices [2] = new Vector3 (vec.x, CurveList [CurveList.Count - 1].position.y, vec.y);
			vertices [3] = new Vector3 (touchPoints [touchPoints.Count - 1].x, CurveList [CurveList.Count - 1].position.y, touchPoints [touchPoints.Count - 1].y);
			uvs [3].x = 0.0f;
			uvs [3].y = 0.0f;
			uvs [2].x = 0;
			uvs [2].y = 1;
			triangles [0] = 1;
			triangles [1] = 0;
			triangles [2] = 2;	
			LookUpper (0);
			triangles [3] = 2;
			triangles [4] = 3;
			triangles [5] = 1;
			LookUpper (3);

		}

		//end
		Debug.Log ("lll" + triangles [triangles.Length - 1]);
		Debug.Log ("222" + 2 * sectorIndex + 2);
		// Vertices are assigned before triangles so every new index is within range when triangles
		// are set.
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		mesh.RecalculateNormals ();
		mesh.RecalculateBounds ();
		meshFilter.sharedMesh = mesh;
		meshFilter.sharedMesh.name = "CircularSectorMesh";
	}

	/// <summary>
	/// Returns where one common tangent line touches each circle, first on cir1, then on cir2.
	/// </summary>
	Vector2[] GetTouchPoints (Vector2 cir1, Vector2 cir2, float rad1, float rad2, Vector2 aspect, bool isOuter)
	{
		Vector2[] allTouchPoints = new Vector2[2];
		int sign = 1;
		//Left curve
		if (isOuter) {
			// Equal outer radii give parallel tangents, so both points are the centres shifted one
			// radius along the normal, on the side farther from aspect.
			if (rad1 == rad2) {
				var vec = cir2 - cir1;
				var normVec = new Vector2 (-vec.y, (cir2 - cir1).x); 
				var tmp = aspect - (cir2 + normVec);
				if (tmp.magnitude <= (aspect - (cir2 - normVec)).magnitude) {
					sign = -1;
				} 
				allTouchPoints [0] = cir1 + sign * normVec.normalized * rad1;
				allTouchPoints [1] = cir2 + sign * normVec.normalized * rad2; 
				return allTouchPoints;
			} else {
				sign = -1;
			}
		}
		// With sign 1 this is the internal centre of similitude, with sign -1 the external one;
		// centres (0,0) and (10,0) with radii 2 and 3 give (4,0) and (-20,0).
		var intPoint = cir1 * (1 - rad1 / (rad1 + rad2 * sign)) + cir2 * (rad1 / (rad1 + rad2 * sign));
		Debug.Log (intPoint); 
		allTouchPoints [0] = GetTouchPoint (cir1, intPoint, rad1, aspect, isOuter);
		// Distances along the tangent scale with the radii, so the second point lies |first -
		// intPoint| times (rad1 ± rad2)/rad1 along the line; a negative factor when rad2 is
		// smaller reverses the direction.
		var rndV = (intPoint - allTouchPoints [0]) * sign;
		var tmpOut = rndV.magnitude * ((rad1 + rad2 * sign) * sign / rad1);
		allTouchPoints [1] = allTouchPoints [0] + tmpOut * rndV.normalized;
		return allTouchPoints;
	}

	/// <summary>
	/// The chord of contact seen from P meets SP at r = R²/|SP| from S, and the tangent point lies
	/// l = √(R² − r²) off SP: S (0,0), R 2, P (4,0) give r 1 and candidates (1, ±1.73). If P is
	/// inside the circle, l is NaN.
	/// </summary>
	Vector2 GetTouchPoint (Vector2 S, Vector2 P, float R, Vector2 aspect, bool isOuter)
	{

			float r = R * R / (S - P).magnitude;
			float l = Mathf.Sqrt (Mathf.Pow (R, 2) - Mathf.Pow (r, 2));
			var midVec = P * (r / (S - P).magnitude) + S * (1 - (r / (S - P).magnitude));
			Vector2 updVec;
			updVec = new Vector2 ((S - P).y, -(S - P).x);

			updVec /= updVec.magnitude;
			//Touch point will be far from aspect in outer case.
			//Vice versa in inner case
			if ((aspect - (midVec + updVec)).magnitude <= (aspect - (midVec - updVec)).magnitude && isOuter == true || (aspect - (midVec + updVec)).magnitude > (aspect - (midVec - updVec)).magnitude && isOuter == false) {
				updVec = -1 * updVec;
			} 
			return midVec + updVec * l;
		
	}

	Vector2 Vec3to2xz (Vector3 vec3)
	{
		return new Vector2 (vec3.x, vec3.z);
	}

	/// <summary>
	/// Swaps a triangle's first and third indices when the cross product of its first two edges has
	/// negative y, so all triangles wind the same way whichever way an arc turns; the indexed
	/// vertices must already be written.
	/// </summary>
	void LookUpper (int index)
	{

		var uv1 = vertices [triangles [index + 1]] - vertices [triangles [index]];
		var uv2 = vertices [triangles [index + 2]] - vertices [triangles [index + 1]];
		uv1 = Vector3.Cross (uv1, uv2);
		if (uv1.y < 0) {
			int tmp = triangles [index + 2];
			triangles [index + 2] = triangles [index];
			triangles [index] = tmp;
		}
	}
}
