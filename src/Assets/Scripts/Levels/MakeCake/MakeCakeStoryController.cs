using UnityEngine;

public class MakeCakeStoryController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Empty. The page manager calls it only when this controller is active and enabled.
    /// </summary>
    public void Init()
    {
    }
}
