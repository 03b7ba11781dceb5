// The player: does the Unity host's part for the scripts in src/. It builds the two order scenes,
// hands the scripts what the inspector would, turns typed commands into input and UI calls, runs
// frames and prints what changes on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each order scene's objects in code, sets on the script components the fields an inspector
/// would, and drives the scripts from typed commands. Start registers one builder per row of models
/// with SceneManager and loads scene 0, and Main then feeds each input line to Do until
/// Engine.running turns false or input ends. Do sets one frame's Input state or calls a script
/// method inside Engine.Run, so a failing command is logged instead of thrown, and then runs
/// frames. Frame runs one engine frame and prints only the screen lines whose text differs from the
/// last frame's, which are kept in seen. Build overwrites the static fields on every scene load, so
/// commands always reach the newest scene's objects.
/// </summary>
public static class Player
{
    // Each scene's model: its name, then its children, the unnumbered ones first, then N_Name_Row.
    static readonly string[][] models =
    {
        new[] { "HydraulicCylinder", "Cylinder", "1_Barrel_1", "2_Piston_2", "3_Rod_3" },
        new[] { "GearPump", "Base", "Motor", "1_Housing_4", "2_Gear_5", "3_Shaft_6", "4_Cover_7" },
    };

    static GameObject model, listPanel;
    static Transform cameraTransform;
    static SaveToList saveToList;
    static Highlight highlight;
    static UI_Manager uiManager;
    static SceneChange sceneChange;
    static List<HC_Anims> anims;
    static Button[] buttons;
    static InputField[] fields;
    static Text[] texts;
    /// <summary>
    /// Cleared by the scene command and set again as Build's last step, which tells Do's frame loop
    /// that the new scene exists.
    /// </summary>
    static bool built;
    /// <summary>
    /// Each screen line's text as last printed; Start empties it so the first frame prints every
    /// line.
    /// </summary>
    static Dictionary<string, string> seen;

    public static void Main()
    {
        Start();
        string line;
        // running is checked before reading, so no line is read after a quit.
        while (Engine.running && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
        // Input that ends without a quit still goes through the Escape key path.
        if (Engine.running)
        {
            Do("esc");
        }
    }

    // Registers the scenes, loads scene 0 and runs its first frame.
    public static void Start()
    {
        Engine.running = true;
        // Cleared first because Start can run again in one process, as the tests' restarts do;
        // each builder's list index must equal its build index.
        SceneManager.sceneBuilders.Clear();
        SceneManager.sceneBuilders.Add(() => Build(0));
        SceneManager.sceneBuilders.Add(() => Build(1));
        seen = new Dictionary<string, string>();
        // LoadScene runs the builder at once, so Build has finished before this first frame calls
        // the scripts' Start methods.
        SceneManager.LoadScene(0);
        Frame();
    }

    static void Build(int index)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.localPosition = new Vector3(0, 0, -10);
        cameraTransform = camera.transform;

        // The model hangs under Part_Empty, and Frame prints that parent's pose as the model line.
        model = Child(models[index][0], new GameObject("Part_Empty"));
        anims = new List<HC_Anims>();
        string[] parts = models[index].Skip(1).ToArray();
        // numbered is 3 for the cylinder and 4 for the pump; unnumbered counts up as each
        // unnumbered part is placed.
        int numbered = parts.Count(p => char.IsDigit(p[0])), unnumbered = 0;
        foreach (string name in parts)
        {
            GameObject part = Child(name, model);
            part.AddComponent<Renderer>().material = new Material { name = name };
            part.AddComponent<Collider>();
            // The text before the first '_' decides: "Cylinder" fails to parse and "2_Piston_2"
            // gives 2. For the pump the centre is (4 + 1) / 2 = 2.5, so 1_Housing_4 sits at x =
            // -2.25 and 4_Cover_7 at 2.25.
            if (int.TryParse(name.Split('_')[0], out int number))
            {
                // Side by side, 1.5 apart, centred on the model.
                part.transform.localPosition = new Vector3((number - (numbered + 1) / 2f) * 1.5f, 0, 0);
                // Only scene 0 gets HC_Anims, one per numbered part and all on the model object,
                // so in scene 1 anims is empty and a "part" command ends in an index error that
                // Engine.Run logs.
                if (index == 0)
                {
                    // The cylinder shows its whole self until HC_Anims shows one part.
                    HC_Anims anim = model.AddComponent<HC_Anims>();
                    anim.part = part;
                    anims.Add(anim);
                    part.SetActive(false);
                }
            }
            else
            {
                // Below the numbered parts, as wide as all of them.
                unnumbered++;
                // For the cylinder, Cylinder sits at y = -1.2 and is 4.5 wide; for the pump, Base
                // sits at -1.2 and Motor at -2.4, each 6 wide.
                part.transform.localPosition = new Vector3(0, -1.2f * unnumbered, 0);
                part.transform.localScale = new Vector3(1.5f * numbered, 1, 1);
            }
        }

        GameObject canvas = new GameObject("Canvas");
        GameObject buttonPanel = Child("Button_Panel", canvas), quantities = Child("OrderedQuantity_Empty", canvas);
        // Always 25 buttons and fields, whatever the part count; the names count from 1, matching
        // the numbers the commands take.
        buttons = new Button[25];
        fields = new InputField[25];
        for (int i = 0; i < 25; i++)
        {
            buttons[i] = Child("Button (" + (i + 1) + ")", buttonPanel).AddComponent<Button>();
            fields[i] = Child("InputField_" + (i + 1), quantities).AddComponent<InputField>();
        }
        listPanel = Child("List_Panel", canvas);
        GameObject textHolder = Child("TextHolder_Empty", Child("Viewport", Child("Scroll_View", listPanel)));
        // Each Text's name becomes the key of its "list" line in Frame.
        texts = new[] { "Name", "Part Number", "Quantity", "Assembly", "Assembly Part Number" }.Select(n => Child(n, textHolder).AddComponent<Text>()).ToArray();
        Slider fontSize = Child("FontSize_Slider", canvas).AddComponent<Slider>();
        // 14 matches the Texts' starting font size.
        fontSize.value = 14;
        // A prefab, outside the canvas: SceneChange shows a copy of it there.
        GameObject loadingScreen = new GameObject("Loading_Screen");
        Child("Loading_Bar", loadingScreen).AddComponent<Slider>();
        // Inactive, so Find never returns it; Frame looks only for its "(Clone)" copy, whose first
        // child is the bar.
        loadingScreen.SetActive(false);

        GameObject manager = new GameObject("Manager");
        saveToList = manager.AddComponent<SaveToList>();
        // The inspector hands an unset string as empty.
        saveToList.exportPath = "";
        highlight = manager.AddComponent<Highlight>();
        // These three values are what Frame compares against to find the highlighted part and
        // button.
        highlight.highlightMat = new Material { name = "Highlight" };
        highlight.buttonHighlight = new ColorBlock { normalColor = new Color(1, 0.8f, 0, 1) };
        highlight.buttonDefault = new ColorBlock { normalColor = new Color(1, 1, 1, 1) };
        // Every button starts with the default block, so none reads as highlighted.
        foreach (Button button in buttons)
        {
            button.colors = highlight.buttonDefault;
        }
        uiManager = manager.AddComponent<UI_Manager>();
        uiManager.numberOfParts = numbered;
        uiManager.TextPanel = textHolder;
        uiManager.FontSize = fontSize;
        sceneChange = manager.AddComponent<SceneChange>();
        sceneChange.LoadingScreen = loadingScreen;
        manager.AddComponent<Movement_Manager>();
        manager.AddComponent<Standard>();
        // Set last, after every component is added.
        built = true;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // One typed command: sets one frame's input or calls what the UI would, then runs frames.
    public static void Do(string line)
    {
        // An empty or blank line returns before any frame runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Number and Index are only called inside Engine.Run's action, so a missing word or one
        // that fails to parse is logged as an exception and that command does nothing. The
        // invariant culture reads "0.1" the same in every locale.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Commands count from 1: "button 1" gives index 0.
        int Index() => int.Parse(words[1]) - 1;
        Engine.Run(() =>
        {
            switch (words[0])
            {
                case "click":
                    // Engine.Frame clears Input at its end, so a click lasts for exactly the next
                    // frame.
                    Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                    Input.mouseButtons[0] = Input.mouseButtonsDown[0] = true;
                    break;
                case "drag":
                case "pan":
                    // drag holds button 0 and pan holds button 1, each with the same Mouse X and
                    // Mouse Y axes.
                    Input.mouseButtons[words[0] == "drag" ? 0 : 1] = true;
                    Input.axes["Mouse X"] = Number(1);
                    Input.axes["Mouse Y"] = Number(2);
                    break;
                case "scroll":
                    Input.axes["Mouse ScrollWheel"] = Number(1);
                    break;
                case "reset":
                    Input.mouseButtons[2] = Input.mouseButtonsDown[2] = true;
                    break;
                case "esc":
                    Input.keysDown.Add(KeyCode.Escape);
                    break;
                case "button":
                    if (buttons[Index()].interactable)
                    {
                        highlight.ButtonPressed(Index());
                    }
                    else
                    {
                        Console.WriteLine(buttons[Index()].name + " is disabled");
                    }
                    break;
                case "qty":
                    if (fields[Index()].interactable)
                    {
                        // qty with no value empties the field.
                        fields[Index()].text = words.Length > 2 ? words[2] : "";
                    }
                    else
                    {
                        Console.WriteLine(fields[Index()].name + " is disabled");
                    }
                    break;
                case "part":
                    anims[Index()].anim();
                    break;
                case "save":
                    saveToList.SaveData();
                    break;
                case "view":
                    // The panel is shown first, because Frame prints the list lines only while it
                    // is active.
                    listPanel.SetActive(true);
                    saveToList.ViewList();
                    break;
                case "font":
                    uiManager.FontSize.value = Number(1);
                    uiManager.SetFontSize();
                    break;
                case "project":
                    uiManager.ChangePath(words[1]);
                    break;
                case "export":
                    saveToList.Export();
                    // Prints the fixed list file and, if exportPath is not empty after Export, the
                    // file it names; a file that was not written makes ReadAllText throw, which
                    // Run logs.
                    foreach (string path in new[] { "C:/OrderLists/OrderList.txt", saveToList.exportPath }.Where(p => p != ""))
                    {
                        Console.Write("wrote " + path + ":\n" + File.ReadAllText(path));
                    }
                    break;
                case "clear":
                    saveToList.Clear();
                    break;
                case "scene":
                    // Cleared before the call so that the frame loop below keeps running until
                    // Build sets it again.
                    built = false;
                    sceneChange.SceneChane(int.Parse(words[1]));
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        });
        // A scene change runs frames until the new scene is built and started.
        int frames = 0;
        // At least one frame runs; while built is false, frames go on to at most 10 in all, so a
        // scene that never builds cannot hang the loop.
        do
        {
            Frame();
        }
        while (!built && ++frames < 10);
    }

    // Runs a frame and prints each line of the screen that changed.
    static void Frame()
    {
        Engine.Frame();
        // Find returns active objects only, so the bar is read only while a shown copy of the
        // loading screen exists; otherwise the line reads hidden.
        GameObject loadingScreen = GameObject.Find("Loading_Screen(Clone)");
        // Material equality is by reference, so only parts holding the Highlight material made in
        // Build count; ColorBlock is a struct, so a button counts when its colour equals
        // buttonHighlight's by value.
        Dictionary<string, string> now = new Dictionary<string, string>
        {
            ["scene"] = SceneManager.GetActiveScene().buildIndex.ToString(),
            ["highlighted part"] = List(Parts().Where(t => t.GetComponent<Renderer>().material == highlight.highlightMat).Select(t => t.name)),
            ["highlighted button"] = List(buttons.Where(b => b.colors.Equals(highlight.buttonHighlight)).Select(b => b.name)),
            ["shown parts"] = List(Parts().Where(t => t.gameObject.activeInHierarchy).Select(t => t.name)),
            ["model"] = Pose(model.transform.parent),
            ["camera"] = Pose(cameraTransform),
            ["fields"] = List(fields.Where(f => f.text != "").Select(f => f.name + " = " + f.text)),
            ["loading bar"] = loadingScreen != null ? loadingScreen.transform.GetChild(0).GetComponent<Slider>().value.ToString("F2") : "hidden",
        };
        // List lines are left out of now while the panel is hidden, which prints nothing, but
        // because seen is replaced they print again in full when it reopens.
        if (listPanel.activeInHierarchy)
        {
            foreach (Text text in texts)
            {
                // A text of "Barrel\nPiston\n" prints as "Barrel, Piston".
                now["list " + text.name] = text.text.TrimEnd('\n').Replace("\n", ", ") + " (font size " + text.fontSize + ")";
            }
        }
        foreach (var (key, value) in now)
        {
            // A key that is new since the last frame or has changed text prints; a key that
            // disappeared prints nothing.
            if (!seen.TryGetValue(key, out string old) || old != value)
            {
                Console.WriteLine(key + ": " + value);
            }
        }
        seen = now;
    }

    static IEnumerable<Transform> Parts() => model.transform.Cast<Transform>();

    /// <summary>
    /// An empty sequence prints as none.
    /// </summary>
    static string List(IEnumerable<string> items) => items.Any() ? string.Join(", ", items) : "none";

    /// <summary>
    /// Vector3 and Quaternion print to two decimals, as in (0.00, -0.05, 0.00, 1.00).
    /// </summary>
    static string Pose(Transform t) => "position " + t.localPosition + ", rotation " + t.localRotation + ", scale " + t.localScale;
}
