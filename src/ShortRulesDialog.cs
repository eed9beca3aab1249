/*
 * Rules dialog component whose start and close handlers do nothing.
 */
using UnityEngine;

public class ShortRulesDialog : MonoBehaviour
{


    void Start()
    {

    }

    public void RulesClosed()
    {
    }

  
}
