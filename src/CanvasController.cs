/*
 * Each LateUpdate, rotates this object to match the target camera's facing and up.
 */
using UnityEngine;

public class CanvasController : MonoBehaviour
{
 public Camera target;   

 void LateUpdate () {
    transform.LookAt(transform.position + target.transform.rotation * Vector3.forward,
        target.transform.rotation * Vector3.up);
	}

}
