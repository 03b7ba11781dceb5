// The jobs, run through the player's scenes and commands, each test in a new working folder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with its own temp folder, and
    /// Dispose deletes it afterwards.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly string[] start;

    public JobTests()
    {
        // The working directory moves first so that the save folder, which persistentDataPath puts
        // under it, is fresh for each test; C:/OrderLists is absolute and is shared across tests.
        Directory.SetCurrentDirectory(folder);
        // Start also resets Engine.running, which a test that sends esc leaves false; start keeps
        // the first frame's lines for the reset check.
        start = Run(Player.Start);
    }

    public void Dispose() => Directory.Delete(folder, true);

    // What the player prints, a line each.
    static string[] Run(Action action)
    {
        StringWriter output = new StringWriter();
        // Output stays redirected after the call, so each Run captures only what its own action
        // prints.
        Console.SetOut(output);
        action();
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    static string[] Do(params string[] lines) => Run(() => Array.ForEach(lines, Player.Do));

    /// <summary>
    /// Engine.Run logs a caught exception as its type name and message, so any logged exception has
    /// "Exception" in its line.
    /// </summary>
    static void NoException(string[] lines) => Assert.DoesNotContain(lines, l => l.Contains("Exception"));

    [Fact]
    public void FirstStartDisablesUnusedPartsAndHidesTheList()
    {
        NoException(start);
        Assert.True(GameObject.Find("Button (3)").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("Button (4)").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("InputField_4").GetComponent<InputField>().interactable);
        Assert.Equal(1, GameObject.Find("Manager").GetComponent<SaveToList>().withoutPartNum);
        // Find skips objects under an inactive parent, so null means the text holder or one of its
        // parents is inactive.
        Assert.Null(GameObject.Find("TextHolder_Empty"));
        Assert.True(File.Exists("C:/OrderLists/OrderList.txt"));
        Assert.True(File.Exists("save/HC"));
    }

    [Fact]
    public void PartButtonLightsThatPartAlone()
    {
        Do("button 1");
        string[] lines = Do("button 2");
        Assert.Contains("highlighted part: 2_Piston_2", lines);
        Assert.Contains("highlighted button: Button (2)", lines);
    }

    [Fact]
    public void ClickPicksThePartHitAndOnlyANumberedPartGetsAButton()
    {
        Do("part 1");
        // With the camera at z = -10 looking along z, 100 pixels a unit and the screen centre at
        // (400, 300), x = 250 maps to -1.5, where 1_Barrel_1 sits; (400, 180) maps to y = -1.2,
        // the Cylinder; and (400, 550) maps to y = 2.5, above every part, so nothing changes and
        // nothing prints.
        Assert.Contains("highlighted button: Button (1)", Do("click 250 300"));
        Do("part 1");
        string[] lines = Do("click 400 180");
        Assert.Contains("highlighted part: Cylinder", lines);
        Assert.Contains("highlighted button: none", lines);
        Assert.Empty(Do("click 400 550"));
    }

    [Fact]
    public void PartSwitchesBetweenOnePartAndTheWholeCylinder()
    {
        Assert.Contains("shown parts: 2_Piston_2", Do("part 2"));
        Assert.Contains("shown parts: Cylinder", Do("part 2"));
    }

    [Fact]
    public void MouseTurnsMovesScalesAndResetsTheModel()
    {
        string[] turned = Do("drag 1 1");
        // Poses are compared as Pose prints them, to two decimals.
        Assert.Contains("model: position (0.00, 0.00, 0.00), rotation (0.00, -0.05, 0.00, 1.00), scale (1.00, 1.00, 1.00)", turned);
        Assert.Contains("camera: position (0.00, -0.91, -9.96), rotation (-0.05, 0.00, 0.00, 1.00), scale (1.00, 1.00, 1.00)", turned);
        Assert.Contains("model: position (0.05, 0.05, 0.00), rotation (0.00, -0.05, 0.00, 1.00), scale (1.00, 1.00, 1.00)", Do("pan 1 1"));
        Assert.Contains("model: position (0.05, 0.05, 0.00), rotation (0.00, -0.05, 0.00, 1.00), scale (1.10, 1.10, 1.10)", Do("scroll 0.1"));
        string[] reset = Do("reset");
        // Reset has to bring back exactly the model and camera lines printed at start.
        Assert.Contains(start.First(l => l.StartsWith("model:")), reset);
        Assert.Contains(start.First(l => l.StartsWith("camera:")), reset);
    }

    [Fact]
    public void SavedQuantitiesComeBackAfterARestart()
    {
        Do("qty 2 5", "save");
        // Running Start again in the same folder acts as a restart of the program.
        string[] restart = Run(Player.Start);
        NoException(restart);
        Assert.Contains("fields: InputField_2 = 5", restart);
    }

    [Fact]
    public void ViewListsTheSavedPartsInTheChosenFontSize()
    {
        Do("qty 1 2");
        Assert.Contains("list Name: Barrel (font size 14)", Do("view"));
        Assert.Contains("list Quantity: 2 (font size 20)", Do("font 20"));
    }

    [Fact]
    public void ExportWritesTheListAndEachTimeItsProjectCopy()
    {
        string header = "Part Number, Part Name, Quantity Wanted, Part Index, Assembly, Assembly Part Number, Machine";
        Do("qty 1 2", "save", "export");
        Assert.Equal(new[] { header, "HC-101, Barrel, 2, 1, Cylinder Body, HC-100, Hydraulic Cylinder" }, File.ReadAllLines("C:/OrderLists/OrderList.txt"));
        Do("project 42", "export", "qty 1 3", "save");
        NoException(Do("export"));
        Assert.Equal(new[] { header, "HC-101, Barrel, 3, 1, Cylinder Body, HC-100, Hydraulic Cylinder" }, File.ReadAllLines("C:/OrderLists/OrderList_42.txt"));
    }

    [Fact]
    public void ClearEmptiesTheListAndTheFields()
    {
        Assert.Equal("fields: none", Do("qty 1 2", "save", "clear").Last(l => l.StartsWith("fields:")));
        Assert.Contains("fields: none", Run(Player.Start));
    }

    [Fact]
    public void SceneChangeSavesAndEachSceneGetsItsOwnQuantities()
    {
        Do("qty 1 3");
        // Do keeps running frames until the new scene is built, so this one command covers the
        // whole load.
        string[] lines = Do("scene 1");
        Assert.Contains("loading bar: 1.00", lines);
        Assert.Contains("scene: 1", lines);
        Assert.Contains("fields: none", lines);
        Assert.Contains("highlighted part: 1_Housing_4", Do("button 1"));
        Do("qty 2 4");
        Assert.Contains("fields: InputField_1 = 3", Do("scene 0"));
        Assert.Contains("fields: InputField_2 = 4", Do("scene 1"));
    }

    [Fact]
    public void EscapeSavesAndQuits()
    {
        Assert.Contains("Save On Exit", Do("qty 1 2", "esc"));
        // Quit ends the run by clearing Engine.running, which the Start below sets again.
        Assert.False(Engine.running);
        Assert.Contains("fields: InputField_1 = 2", Run(Player.Start));
    }

    [Fact]
    public void NoNumberOrADisabledPartOrdersAndLightsNothing()
    {
        Do("qty 1 abc", "save");
        string[] lines = Do("button 4");
        Assert.Contains("Button (4) is disabled", lines);
        Assert.DoesNotContain(lines, l => l.StartsWith("highlighted"));
        Assert.Contains("fields: none", Run(Player.Start));
    }

    [Fact]
    public void SaveFileTooShortForItsSizesIsRefused()
    {
        // Two ints and one float, 12 bytes in all; Start is expected to log an
        // InvalidDataException for it. The save folder already exists from the constructor's
        // Start.
        using (BinaryWriter writer = new BinaryWriter(File.Create("save/HC")))
        {
            writer.Write(1000);
            writer.Write(4);
            writer.Write(0f);
        }
        Assert.Contains("InvalidDataException: Save file is invalid.", Run(Player.Start));
    }
}
