using UnityEngine;

public class GameSceneBase : MonoBehaviour
{
    /// <summary>
    /// Events and turn states in which a scene should stay inactive.
    /// </summary>
    public MedicalGameManager.EVENTSTATE[] NotWorkEvent;
    public MedicalGameManager.TURNSTATE[] NotWorkTurnState;
    protected GUI_STATE guiState;
    /// <summary>
    /// Animation progress, 0 hidden to 1 fully shown; BaseButton and Confirmer use it for scale,
    /// offset and alpha.
    /// </summary>
    public float Aninum;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public bool isInRectangle(Vector2 pos, Rect rectan)
    {
        return MedicalGameManager.IsInRectangle(pos, rectan);
    }
}
