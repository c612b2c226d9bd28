/*
 * Component holding one static int, layer, shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class FourselectionQuiz_GUI : MonoBehaviour
{
	public static int layer;
}
