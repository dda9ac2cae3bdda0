// The host's part, which Unity does for the game: builds the scene in code, wires the scripts' fields,
// and plays the frames from typed input. Art is left blank: no meshes, images or sounds.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    // Named as PlayerScript's case labels, in the ritual order, each a few steps further along a row.
    public static readonly string[] objectNames =
    {
        "Despertador", "Pia", "Controle", "Armario", "Geladeira", "Utensilios",
        "Frigideira", "Cafeteira", "Almofada", "Vaso", "Flores", "Porta"
    };

    static PlayerScript player;
    static Animator[] animators;

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static PlayerScript Build()
    {
        Engine.Clear();
        player = Add<PlayerScript>("Player");
        var p = player;
        p.rb = p.gameObject.AddComponent<Rigidbody>();
        p.gameObject.AddComponent<BoxCollider>();
        p.playerController = p.gameObject.AddComponent<Animator>();
        p.playerSpeed = 4;
        p.objName = ""; // as the engine gives a serialized string field
        p.playerPajamas = new GameObject("Pajamas");
        p.playerSuit = new GameObject("Suit");
        p.playerSuit.SetActive(false);
        p.dialogText = Add<Text>("DialogText");
        p.memoryText = Add<Text>("MemoryText");
        p.creditsText = Add<Text>("CreditsText");
        p.dialogImage = Add<Image>("DialogImage");
        p.logo = new GameObject("Logo");
        p.cinzaMat = new Material { name = "Cinza" };

        p.menuCamera = Add<Camera>("MenuCamera");
        p.menuController = p.menuCamera.gameObject.AddComponent<Animator>();
        p.mainCamera = Add<Camera>("MainCamera");
        p.mainCamera.transform.position = new Vector3(0, 6, -6);
        p.mainCamera.transform.rotation = Quaternion.AngleAxis(45, new Vector3(1, 0, 0));
        p.mainCamera.gameObject.AddComponent<CameraScript>().player = p.gameObject;
        p.cameraAnimController = p.mainCamera.gameObject.AddComponent<Animator>();
        p.imageCamera = Add<Camera>("ImageCamera");
        p.uiCamera = Add<Camera>("UICamera");
        var canvas = Add<CanvasController>("Canvas");
        canvas.target = p.mainCamera;
        p.canvasAnimController = canvas.gameObject.AddComponent<Animator>();
        animators = new[] { p.menuController, p.cameraAnimController, p.canvasAnimController };

        var memories = Enumerable.Range(1, 4).Select(i => Add<MemoryScript>("Memory" + i)).ToArray();
        foreach (var memory in memories)
        {
            memory.playerScript = p;
            memory.gameObject.AddComponent<MemoryClip>();
        }
        (p.memory1, p.memory2, p.memory3, p.memory4) =
            (memories[0].gameObject, memories[1].gameObject, memories[2].gameObject, memories[3].gameObject);

        for (int i = 0; i < objectNames.Length; i++)
        {
            var shake = Add<ShakeScript>(objectNames[i]);
            var obj = shake.gameObject;
            obj.tag = "Object";
            obj.transform.position = new Vector3(3 * i, 0, 3);
            obj.AddComponent<ObjectScript>();
            obj.AddComponent<BoxCollider>();
            obj.AddComponent<MeshRenderer>().material = new Material { name = "Color" };
            (shake.shakeSpeed, shake.stopShake) = (0.25f, 1.5f);
            (shake.xMin, shake.xMax, shake.zMin, shake.zMax) = (0.2f, 0.2f, 0.2f, 0.2f);
        }

        var manager = Add<GameManagerScript>("GameManager");
        manager.playerCube = p.gameObject;
        manager.objDespertador = GameObject.Find("Despertador");
        manager.objPia = GameObject.Find("Pia");
        return p;
    }

    // One line is the input held for a frame: button names and Axis=value pairs, and *N for N frames.
    // Returns what the screen shows after it.
    public static string Play(string line)
    {
        var parts = line.Split('*');
        Input.held.Clear();
        foreach (var token in parts[0].Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var pair = token.Split('=');
            Input.held[pair[0]] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1;
        }
        var before = animators.Select(a => a.triggers.Count).ToArray();
        for (int frames = parts.Length > 1 ? int.Parse(parts[1]) : 1; frames > 0; frames--)
            Engine.Frame();

        var p = player;
        var cameras = new[] { p.menuCamera, p.mainCamera, p.imageCamera }.Where(c => c.enabled).Select(c => c.name);
        var screen = $"t={Time.time:0.###} camera: {string.Join(", ", cameras)} | player {p.transform.position}"
            + $" facing {p.transform.rotation * Vector3.forward} | selected: {(p.objName == "" ? "nothing" : p.objName)}"
            + $" | outfit: {(p.playerSuit.activeSelf ? "suit" : "pajamas")}\n";
        if (p.dialogText.enabled) screen += $"dialog: {p.dialogText.text}\n";
        if (p.memoryText.enabled) screen += $"memory: {p.memoryText.text}\n";
        for (int i = 0; i < animators.Length; i++)
            foreach (var trigger in animators[i].triggers.Skip(before[i]))
                screen += $"trigger: {animators[i].name} {trigger}\n";
        return screen;
    }

    static void Main()
    {
        Build();
        Console.WriteLine("Each line is one frame's input (Fire1, Jump, Horizontal=1, Vertical=-1), *N repeats it.");
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Play(line));
    }
}

// Plays a memory's animation clip: once the memory has been shown for the clip's length, it sends the
// clip's event, OnAnimationEnded, to the memory's MemoryScript.
public class MemoryClip : MonoBehaviour
{
    public float length = 3;
    float shown;

    void Update()
    {
        shown += Time.deltaTime;
        if (shown < length) return;
        shown = 0;
        GetComponent<MemoryScript>().OnAnimationEnded();
    }
}
