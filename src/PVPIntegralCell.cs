using UnityEngine;

/// <summary>
/// Empty component; holds no state or behaviour.
/// </summary>
public class PVPIntegralCell : MonoBehaviour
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
