/*
 * Keeps this camera at the fixed offset from the player that it had at Start.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public GameObject player;
    private Vector3 offset;   


    void Start()
    {
        offset = transform.position - player.transform.position;
    }

 
    void LateUpdate()
    {
        transform.position = player.transform.position + offset;        
    }
}
