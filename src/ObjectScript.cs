/*
 * Marks an object as used; PlayerScript only targets objects whose canAct is true.
 */
using UnityEngine;

public class ObjectScript : MonoBehaviour
{
    public bool canAct = true;

    public void Acted(){
        canAct = false;

    }
}
