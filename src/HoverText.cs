using UnityEngine;
using TMPro;

/// <summary>
/// Empty component. Attaching it has no effect.
/// </summary>
public class HoverText : MonoBehaviour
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
