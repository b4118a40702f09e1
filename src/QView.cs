/*
 * Shows the Q image only on frames while the Q key is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class QView : MonoBehaviour
{
    [SerializeField] Image Q = default; 
    private void Update()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            Q.enabled = true;
        }
        else
        {
            Q.enabled = false;
        }
    }
}
