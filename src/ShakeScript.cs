/*
 * Shakes an object around its start position after PlayerScript sets canShake, then returns it
 * there. The shake lasts until the accumulated shakeTime passes stopShake.
 */
using UnityEngine;

public class ShakeScript : MonoBehaviour
{
    public float shakeSpeed;

    public float nextShake = 0;

    public float stopShake;


    public float shakeTime;
    public float xMin, xMax, zMin, zMax;

    public bool canShake = false;

    float xInitial, yInitial, zInitial;

    BoxCollider collider;


    // Start is called before the first frame update
    void Start()
    {
        xInitial = transform.position.x;
        yInitial = transform.position.y;
        zInitial = transform.position.z;
        collider = gameObject.GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {

        // Whenever not shaking, StopShake pins the object to its start position every frame.
        if (canShake == true && shakeTime <= stopShake)
        {
            Shake();
        }
        else
        {
            StopShake();
        }
    }


    public void Shake()
    {
        if (Time.time > nextShake)
        {
            // The collider stays off while shaking, so the player's trigger cannot catch the
            // moving object.
            if(collider.enabled == true){
                collider.enabled = false;
            }
            // Example: shakeSpeed 0.1 and stopShake 1 give about ten random jumps within [xInitial
            // - xMin, xInitial + xMax] and the matching z range.
            nextShake = Time.time + shakeSpeed;
            transform.position = new Vector3(Random.Range(xInitial - xMin, xInitial + xMax), yInitial, Random.Range(zInitial - zMin, zInitial + zMax));
        }

        shakeTime = shakeTime + Time.deltaTime;
    }
    void StopShake()
    {
        transform.position = new Vector3(xInitial, yInitial, zInitial);
        collider.enabled = true;
    }
}
