/*
 * Caches the player's PlayerScript and the ObjectScript of two assigned objects at Start; the
 * class does nothing further with them.
 */
using UnityEngine;

public class GameManagerScript : MonoBehaviour
{
    public GameObject playerCube;

    public GameObject objDespertador, objPia;

    public PlayerScript playerScript;

    ObjectScript despertadorScript, piaScript;


    // Start is called before the first frame update
    void Start()
    {
        // Overwrites whatever PlayerScript was assigned in the inspector.
        playerScript = playerCube.GetComponent<PlayerScript>();
        despertadorScript = objDespertador.GetComponent<ObjectScript>();
        piaScript = objPia.GetComponent<ObjectScript>();
    }
}
