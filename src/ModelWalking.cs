using UnityEngine;

/// <summary>
/// The runway: its models walk one after another, each asking for pieces of the board's types.
/// </summary>
public class ModelWalking : MonoSingleton<ModelWalking>
{
    public GameSystem RGameSystem;
    public Model[] Models;
    public GameObject pf_RunwayParticle;
    public tk2dTextMesh ClearCountText;

    public int WalkingModelCount;
    public int ClearModelCount;
    public bool b_RunwayEnd;

    void Start()
    {
        Walk(Models[0]);
    }

    void Walk(Model cModel)
    {
        cModel.gameObject.SetActive(true);
        cModel.StartCoroutine(cModel.Walking());
    }

    // Shows the count of cleared missions.
    public void ReflashRoulette()
    {
        ClearCountText.text = ClearModelCount.ToString();
    }

    /// <summary>
    /// A model has walked off: the next one starts, or the runway is over after the last.
    /// </summary>
    public void RunwayEnd()
    {
        if (WalkingModelCount < Models.Length)
        {
            Walk(Models[WalkingModelCount]);
        }
        else
        {
            b_RunwayEnd = true;
        }
    }
}
