/*
 * Relays OnAnimationEnded calls to the assigned PlayerScript's AnimationEnded.
 */
using UnityEngine;

public class MemoryScript : MonoBehaviour
{
 public PlayerScript playerScript;
 public void OnAnimationEnded(){
    playerScript.AnimationEnded();
 }

}
