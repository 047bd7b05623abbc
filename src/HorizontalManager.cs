/*
 * Component with empty Start and Update, so attaching it changes nothing.
 */
using UnityEngine;

public class HorizontalManager : MonoBehaviour
{

    void Start()
    {
   
    }

    void Update()
    {
    }
}
