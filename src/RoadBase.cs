using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 二つのマスをつなぐ道
/// </summary>
public class RoadBase : MonoBehaviour {

	//道の両端のマス
	public GameObject StartGrid;
	public GameObject EndGrid;

	//StartGrid から EndGrid へ向かう順の通過ポイント
	public List<GameObject> WayPoints = new List<GameObject>();

	/// <summary>
	/// The path from the square with the given instance ID: that square, the waypoints in order,
	/// then the square at the other end. Either end may ask.
	/// </summary>
	public GameObject[] GetArray(int fromID)
	{
		List<GameObject> array = new List<GameObject>();
		array.Add(StartGrid);
		array.AddRange(WayPoints);
		array.Add(EndGrid);
		if(EndGrid.GetInstanceID() == fromID)
		{
			array.Reverse();
		}
		return array.ToArray();
	}
}
