using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both lifecycle methods are empty, so this component has no effect yet.
/// </summary>
public class UICreater : MonoBehaviour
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
