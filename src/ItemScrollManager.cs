using UnityEngine;

/// <summary>
/// Empty placeholder behaviour with no logic.
/// </summary>
public class ItemScrollManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
