/*
 * Switches off the Animator on this GameObject when End is called.
 */
using UnityEngine;

public class CorkScrew : MonoBehaviour {

    public void End() {
        GetComponent<Animator>().enabled = false;
    }
}
