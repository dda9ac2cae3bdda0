/*
 * Runs the game loop: a title screen that Fire1 dismisses, movement from the input axes, and
 * Jump-driven interaction with tagged objects that are scored against a fixed story order. Trigger
 * callbacks record the name of the object the player is standing in, Action scores that object and
 * opens a dialog, and the next Jump closes the dialog. Every third point opens a memory image and
 * text, which AnimationEnded later hides when MemoryScript relays the end of its animation.
 * stopGame is the shared freeze flag that blocks movement while the menu, a dialog or a memory is
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{

    public Text dialogText;
    public Text memoryText;
    public Text creditsText;
    public Image dialogImage;
    public GameObject memory1, memory2, memory3, memory4;
    public GameObject logo;
    public Rigidbody rb;
    public float playerSpeed;
    /// <summary>
    /// Starts true so the player cannot move until Fire1 leaves the menu.
    /// </summary>
    [SerializeField] private bool stopGame = true;
    /// <summary>
    /// Jump is read as held, so nextText spaces accepted presses at least textRate (0.5 s) apart;
    /// one press cannot open and close a dialog in consecutive frames.
    /// </summary>
    private float textRate = 0.5f, nextText;
    public float memoryDelay;
    /// <summary>
    /// Counts every Action, right or wrong, starting at 1; an object scores only when its place in
    /// the story equals this count.
    /// </summary>
    private int storyOrder = 1;
    /// <summary>
    /// Gains 1 for an object used at its story position and loses 15 otherwise; multiples of 3
    /// trigger memories.
    /// </summary>
    private int storyPoints;
    /// <summary>
    /// Name of the interactable object currently in reach, or empty when none; Action looks the
    /// object up by this name.
    /// </summary>
    public string objName;
    public Animator playerController, imagemController, cameraAnimController, canvasAnimController, menuController;
    public GameObject playerSuit, playerPajamas;
    public Camera imageCamera, uiCamera, mainCamera, menuCamera;
    public Material cinzaMat;


    /// <summary>
    /// Hides every dialog, memory and image-camera element so only the menu camera shows until
    /// Fire1.
    /// </summary>
    void Start()
    {
        menuCamera.enabled = true;
        mainCamera.enabled = false;
        dialogText.enabled = false;
        dialogImage.enabled = false;
        memoryText.enabled = false;
        memory1.SetActive(false);
        memory2.SetActive(false);
        memory3.SetActive(false);
        memory4.SetActive(false);
        imageCamera.enabled = false;


    }

    void Update()
    {
        // Disabling menuCamera here keeps this block from running again on later frames.
        if (menuCamera.enabled && Input.GetButton("Fire1"))
        {
            menuController.SetTrigger("camGoAway");
            menuCamera.enabled = false;
            mainCamera.enabled = true;
            logo.SetActive(false);
            stopGame = false;
            creditsText.enabled = false;
        }
        // While frozen Move is skipped, so rb.velocity keeps its last value; Action zeroes it for
        // that reason.
        if (stopGame) { }
        else
        {
            float h = Input.GetAxis("Horizontal");
            float v = Input.GetAxis("Vertical");

            Move(h, v);
        }

        if (Input.GetButton("Jump") && Time.time > nextText)
        {
            nextText = Time.time + textRate;

            // An open dialog means this Jump dismisses it instead of starting a new interaction.
            if (dialogText.enabled)
            {
                stopGame = false;
                dialogText.enabled = false;
                dialogImage.enabled = false;

                // A negative score never passes this check, so after any wrong pick (score under
                // 15 minus 15) memories stop until the score climbs back to zero or above.
                if (storyPoints >= 0 && storyPoints % 3 == 0)
                {
                    memoryText.enabled = true;
                    imageCamera.enabled = true;
                    stopGame = true;
                    // Example: storyPoints 6 gives 6 / 3 = 2, so memory2 and its text appear and
                    // the player stays frozen until AnimationEnded.
                    switch (storyPoints / 3)
                    {
                        case 1:
                            memory1.SetActive(true);
                            memoryText.text = "I don't like being alone. I used to have it all, \n but everything has been taken away from me. She... \n She was my world. And she was my sunshine.";
                            break;
                        case 2:
                            memory2.SetActive(true);
                            memoryText.text = "She loved pancakes in the morning. It was my \n favorite time of the day, when she looked happy drinking \n coffee and eating breakfast, rushing with everything \n to not be late. We were so happy.";
                            break;
                        case 3:
                            memory3.SetActive(true);
                            memoryText.text = "We stayed a lot in this sofa. She would lie \n on my lap and demand me to play with her hair. \n She always fell asleep like this, and I would carry her to bed. \n Why did you have to go away? Why did you have to left me here?";
                            break;
                        case 4:
                            memory4.SetActive(true);
                            memoryText.text = "Since that day, all my days look and feel the same. \n I keep trying to move on... but I don't want to forget.";
                            break;
                    }
                }

            }
            else
            {
                // Without a dialog open, Jump tries to interact with the object named in objName.
                Action();
            }
        }

    }


    /// <summary>
    /// Sets velocity straight from the axes each frame, so releasing input stops the player at
    /// once.
    /// </summary>
    void Move(float h, float v)
    {
        rb.velocity = new Vector3(h, 0, v) * playerSpeed;
        if (h != 0 || v != 0)
        {
            // Atan2(h, v) measures yaw from +z: h=1, v=0 gives 90 degrees (facing +x); h=0, v=-1
            // gives 180 degrees.
            float rot = Mathf.Atan2(h, v) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(rot, Vector3.up);

        }


        // Drives the walk animation from the same non-zero test used for turning.
        if (h != 0 || v != 0)
        {
            playerController.SetBool("isMoving", true);
        }
        else
        {
            playerController.SetBool("isMoving", false);
        }
    }


    /// <summary>
    /// Scores the object in reach, shows its dialog, marks the object as used, greys it and makes
    /// it shake, then freezes the player.
    /// </summary>
    void Action()
    {
        // With no object in reach the Jump press does nothing.
        if (objName != "")
        {
            dialogText.enabled = true;
            dialogImage.enabled = true;
            // Each case gives the story line and +1 when storyOrder equals that object's fixed
            // position, else a generic line and -15.
            switch (objName)
            {
                case "Despertador":
                    if (storyOrder == 1)
                    {
                        dialogText.text = "Another Day. Another chance \n to fill this void in my soul.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "I should've turned this \n freaking alarm off way earlier.";
                        // Example: using the alarm as the third action with storyPoints 1 gives 1
                        // - 15 = -14.
                        storyPoints = storyPoints - 15;
                    }
                    break;

                case "Pia":
                    if (storyOrder == 2)
                    {
                        dialogText.text = "I've been alone for... how many \n months, now? It's hard to recall.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "I can't wake up unless \n I wash my face off.";
                        storyPoints = storyPoints - 15;
                    }
                    break;

                case "Controle":
                    if (storyOrder == 3)
                    {
                        dialogText.text = "This house feels so empty... It even \n looks like the colors are fading in here.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "The TV sound makes the \n house feel less empty.";
                        storyPoints = storyPoints - 15;
                    }
                    break;

                case "Armario":
                    if (storyOrder == 4)
                    {
                        dialogText.text = "Her clothes are still here. \n I can't get rid of them. I wonder why...";
                        storyPoints++;
                        // Both branches swap pajamas for the suit, so the outfit change does not
                        // depend on the order.
                        playerPajamas.SetActive(false);
                        playerSuit.SetActive(true);
                    }
                    else
                    {
                        dialogText.text = "I hate having to wear a suit \n to work, but I can't cook in pajamas.";
                        playerPajamas.SetActive(false);
                        playerSuit.SetActive(true);
                        storyPoints = storyPoints - 15;
                    }
                    break;

                case "Geladeira":
                    if (storyOrder == 5)
                    {
                        dialogText.text = "I'm not really hungry, but I can't \n avoid making the same breakfast everyday.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "I should make some breakfast.";
                        storyPoints = storyPoints - 15;
                    }
                    break;

                case "Utensilios":
                    if (storyOrder == 6)
                    {
                        dialogText.text = "I keep repeating this little ritual \n that keeps me from going insane.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "...maybe pancakes?";
                        storyPoints = storyPoints - 15;

                    }
                    break;

                case "Frigideira":
                    if (storyOrder == 7)
                    {
                        dialogText.text = "The pancakes remind me of \n the happiness I once had.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "Pancakes are good.";
                        storyPoints = storyPoints - 15;

                    }
                    break;

                case "Cafeteira":
                    if (storyOrder == 8)
                    {
                        dialogText.text = "The mornings were so full of \n life and joy, I really miss them.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "I should sit down \n to eat and drink coffee.";
                        storyPoints = storyPoints - 15;


                    }
                    break;

                case "Almofada":
                    if (storyOrder == 9)
                    {
                        dialogText.text = "I can't even pay attention to the news. \n But I used to watch them every morning.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "Just the boring same news.";
                        storyPoints = storyPoints - 15;


                    }
                    break;

                case "Vaso":
                    if (storyOrder == 10)
                    {
                        dialogText.text = "I'm... doing everything in the same \n order as that last day. I can't help it.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "I'm not really needing to \n go to right now, but...";
                        storyPoints = storyPoints - 15;
                    }
                    break;

                case "Flores":
                    if (storyOrder == 11)
                    {
                        dialogText.text = "The sweet scents reminds me of her. \n Just like the last time she was here.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "These flowers smell nice.";
                        storyPoints = storyPoints - 15;
                    }
                    break;

                case "Porta":
                    if (storyOrder == 12)
                    {
                        dialogText.text = "And once again, I go to work \n hoping to come back home for them.";
                        storyPoints++;
                    }
                    else
                    {
                        dialogText.text = "It's not time \n to go to work yet.";
                        storyPoints = storyPoints - 15;

                    }
                    break;

            }
            // Acted clears canAct so OnTriggerEnter will not target this object again; canShake
            // starts its ShakeScript shake, which disables its collider for the duration.
            GameObject.Find(objName).GetComponent<ObjectScript>().Acted();
            GameObject.Find(objName).GetComponent<ShakeScript>().canShake = true;
            GameObject.Find(objName).GetComponent<MeshRenderer>().material = cinzaMat;
            // Clearing objName and advancing storyOrder happen even when the name matched no case.
            objName = "";
            storyOrder++;

            // dialogText was enabled at the top of this branch, so the player is frozen until Jump
            // closes the dialog.
            if (dialogText.enabled)
            {
                stopGame = true;
            }

            playerController.SetBool("isMoving", false);
            // Move is skipped while frozen, so the velocity has to be cleared here or the player
            // would keep sliding.
            rb.velocity = Vector3.zero;
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        // Captures only objects still usable; GetComponent assumes every "Object"-tagged collider
        // carries an ObjectScript.
        if (other.CompareTag("Object") && other.GetComponent<ObjectScript>().canAct == true)
        {
            objName = other.transform.name;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Leaving any tagged object clears objName, even when the player still overlaps another.
        if (other.CompareTag("Object"))
        {
            objName = "";
        }
    }

    /// <summary>
    /// Undoes the memory display started in Update and unfreezes the player; storyPoints must not
    /// change in between, since the same division picks which memory to hide.
    /// </summary>
    public void AnimationEnded()
    {
        memoryText.enabled = false;
        imageCamera.enabled = false;
        stopGame = false;

        // Example: storyPoints 9 gives case 3, hiding memory3.
        switch (storyPoints / 3)
        {
            case 1:
                memory1.SetActive(false);
                break;
            case 2:
                memory2.SetActive(false);
                break;
            case 3:
                memory3.SetActive(false);
                break;
            case 4:
                memory4.SetActive(false);
                // The fourth memory (storyPoints 12, every object in order) also fires the closing
                // camera and canvas animations.
                cameraAnimController.SetTrigger("mainCamEnd");
                canvasAnimController.SetTrigger("canvasAnimTrigger");
                break;
        }
    }
}
