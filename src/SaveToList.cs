using UnityEngine; 
using UnityEngine.SceneManagement; 
using UnityEngine.UI;
using System.IO;
using System;

//The purpose of this script is to take all values from the input fields the user has filled and to save them to the computer on exit of the application. 
//In the case the data has already been saved once, the data will then load all filled values back to the specified input field. 
//In other words, it serializes the data to save and loads it back in.
//This also allows the user to record inputs that they can then export or view at another date.

public class SaveToList : MonoBehaviour
{
    //used just for my project. Pulls my .csv file of 
    TextAsset partsData;

    //int value that indicates which index of my .csv file we are saving
    int partID;
    //quantity that was put into the respective index's returned .csv index
    int quantity;
    //The main 2d array which holds and saves values as unity saves and closes
    //[0,0]'s index would return the scene it came from
    //[0,1]'s index would return what part it is saving, corresponds to my parts list index
    //[0,2]'s index would return the index of my .csv file; which in turn references/holds all possible parts to save
    //[0,3]'s index would return the quantity saved for that specific part
    //*The four current indexes are how far the current data set gets; however, maxParts holds a total of 25, meaning potential to double in extra data if needed*
    public int[,] SavedParts;
    //checks if the part has already been saved
    private bool partAdded;
    //This allow me to get a direct user number that is inputted from the user
    public string userNumber;
    //export destination
    public string exportPath;
    //Item writer to create/add lines to a .txt file
    StreamWriter sw;
    //the text to display when user wants a list view
    public GameObject listText;
    //container to object holding input fields
    GameObject QuantityContainer;
    //container to holding all buttons on panel
    GameObject OrderList;
    //get current scene index
    int sceneIndex;
    //get quantity field index
    int scenePartIndex;
    //used to get initial index if part in model is empty and should not be counted towards save data path index
    //open to script to set number, cannot be changed by user
    public int withoutPartNum;

    //recursively housed 3d model
    GameObject Model;

    // Use this for initialization
    public void Start()
    {
        // Part children sit one level below "Part_Empty", matching the lookup in Highlight.
        Model = GameObject.Find("Part_Empty");

        //*IMPORTANT*
        //change .csv file referencing to e.g. 'Engineering_Dept_Parts'
        partsData = Resources.Load<TextAsset>("partsData");

        QuantityContainer = GameObject.Find("OrderedQuantity_Empty");
        sceneIndex = SceneManager.GetActiveScene().buildIndex;
        listText = GameObject.Find("TextHolder_Empty");
        // Each of maxParts rows holds scene index, part index, .csv row and quantity in columns 0
        // to 3.
        SavedParts = new int[maxParts, 4];

        //Note/Warning; this path is set by myself and is very simple. Change the path if implementing this yourself
        if (!Directory.Exists(@"C:/OrderLists"))
        {
            Directory.CreateDirectory(@"C:/OrderLists");
        }

        // Creating an empty file here lets Export overwrite a file that already exists.
        if (!File.Exists(defaultPath))
        {
            File.CreateText(defaultPath).Close();
        }
        // The list view is hidden on start; its panel sits three levels above listText.
        listText.transform.parent.parent.parent.gameObject.SetActive(false);
        // LoadData replaces the empty array from above with the saved one; on a first start the
        // empty array is saved so that the save file exists.
        if (!File.Exists(Application.persistentDataPath + "/HC"))
        {
            SaveSystem.SaveList(gameObject);
        }
        LoadData();
    }

    //Call when exiting application
    public void OnApplicationQuit()
    {
        Debug.Log("Save On Exit");
        SaveData();
    }

    //Call when saving part to save list
    public void SavePart()
    {
        //filter through all input boxs on current scene
        foreach (Transform child in QuantityContainer.transform)
        {
            //check to see if buttons on left panel are open as to determine how many input boxs should be allowed
            if (!child.gameObject.activeInHierarchy)
            {
                // Fields are expected in order with the inactive ones last, so the first inactive
                // field ends the whole scan.
                return;
            }
            //get index the users wants to save
            int.TryParse(child.name.Split('_')[1], out scenePartIndex);
            //get the quantity the user has entered; a field without a number counts as zero
            int.TryParse(child.GetComponent<InputField>().text, out int quant);
            //changed by if(partAdded) in later loop
            partAdded = false;

            //go through entire data set checking to see if part has already been saved; otherwise save it
            for (int i = 0; i < maxParts - 2; i++)
            {
                // After a match or new entry, the remaining rows are skipped for this field.
                if (!partAdded)
                {
                    //if the checking number doesnt equal the default int zero continue
                    if (SavedParts[i, 1] != 0)
                    {
                        //if the scene index and the part index match continue checking to make sure the user is indeed trying to re-save a part index
                        if (sceneIndex == SavedParts[i, 0] && scenePartIndex == SavedParts[i, 1])
                        {
                            //overwrite the previous save data
                            SavedParts[i, 3] = quant;
                            // A saved part is updated even when the new quantity is zero, which
                            // keeps its row with quantity 0.
                            Debug.Log("Part Added");
                            //set partAdded to true since we now dont need to save anything more
                            partAdded = true;
                        }
                    }
                    else
                    {
                        //make sure the number entered is larger than 0, as why should someone save zero of anything
                        if (quant > 0)
                        {
                            //if the part has not been added at all and the field is empty save the current scene index, the part index from the input boxs, the part index from our .csv file*, the number of the parts to save
                            SavedParts[i, 0] = sceneIndex;
                            SavedParts[i, 1] = scenePartIndex;
                            // Field numbers start at one and skip the unnumbered children.
                            // Example: field 3 with 2 such children reads child 4; its third name
                            // token is the .csv row.
                            string[] nameTokens = Model.transform.GetChild(0).GetChild(scenePartIndex + withoutPartNum - 1).name.Split('_');
                            Debug.Log(Model.transform.GetChild(0).GetChild(scenePartIndex + withoutPartNum - 1).name);
                            int.TryParse(nameTokens[2], out partID);
                            SavedParts[i, 2] = partID;
                            SavedParts[i, 3] = quant;
                            partAdded = true;
                        }
                    }
                }
            }
        }
    }

    //Call when exporting the .csv list to another directory
    public void Export()
    {
        //set path to be saved through data
        sw = new StreamWriter(defaultPath);

        //get file version of .csv being referenced
        string[] rows = partsData.text.Replace("\r", "").Split('\n');

        //first line of the text file to be written
        sw.WriteLine("Part Number, Part Name, Quantity Wanted, Part Index, Assembly, Assembly Part Number, Machine");

        //go through entire input array to be written onto .txt file
        for (int i = 0; i < maxParts - 1; i++)
        {
            // Rows with no .csv index or no quantity are left out of the export.
            if (SavedParts[i, 2] != 0 && SavedParts[i, 3] != 0)
            {
                // Column order in the .csv: 0 index, 1 machine, 2 assembly, 3 assembly part
                // number, 4 name, 5 part number.
                string[] columns = rows[SavedParts[i, 2]].Split(',');
                sw.WriteLine(columns[5] + ", " + columns[4] + ", " + SavedParts[i, 3] + ", " + columns[0] + ", " + columns[2] + ", " + columns[3] + ", " + columns[1]);
            }
        }
        //close .txt file
        sw.Close();
        //check to see if user has entered a custom number (ie. project number) to save to .csv
        if (!string.IsNullOrEmpty(exportPath))
        {
            //copy previously saved Export path to the directory, replacing an earlier copy
            File.Copy(defaultPath, exportPath, true);
        }
    }

    //Call when clicking the view list button, a helpful check to see see what has and hasent been inputed, especially after exporting
    public void ViewList()
    {
        // Saving first makes the list show the current field values as well.
        SaveData();

        string[] rows = partsData.text.Replace("\r", "").Split(new char[] { '\n' });
        listText.transform.GetChild(0).GetComponent<Text>().text = "";
        listText.transform.GetChild(1).GetComponent<Text>().text = "";
        listText.transform.GetChild(2).GetComponent<Text>().text = "";
        listText.transform.GetChild(3).GetComponent<Text>().text = "";
        listText.transform.GetChild(4).GetComponent<Text>().text = "";

        for (int i = 0; i < maxParts-1; i++)
        {
            
            // Rows are listed from every scene, not only the current one.
            if(SavedParts[i,3] != 0)
            {
                string[] columns = rows[SavedParts[i,2]].Split(',');
                listText.transform.GetChild(0).GetComponent<Text>().text = listText.transform.GetChild(0).GetComponent<Text>().text + columns[4] + "\n";
                listText.transform.GetChild(1).GetComponent<Text>().text = listText.transform.GetChild(1).GetComponent<Text>().text + columns[5] + "\n";
                listText.transform.GetChild(2).GetComponent<Text>().text = listText.transform.GetChild(2).GetComponent<Text>().text + SavedParts[i,3].ToString() + "\n";
                listText.transform.GetChild(3).GetComponent<Text>().text = listText.transform.GetChild(3).GetComponent<Text>().text + columns[2] + "\n";
                listText.transform.GetChild(4).GetComponent<Text>().text = listText.transform.GetChild(4).GetComponent<Text>().text + columns[3] + "\n";
            }
            
        }
    }

    //Clear will erase all current inputs on current scene, clear all inputs based off that the save data, change all values in base arry to 0, clears list, and saves
    public void Clear()
    {
        ClearData(SavedParts);
        ViewList();
    }

    public void ClearData(int[,] array)
    {
        // The passed array is not used; SavedParts is replaced with an empty array of the same
        // size.
        SavedParts = new int[maxParts, 4];
        //filter through all input boxs on current scene
        foreach (Transform child in QuantityContainer.transform)
        {
            // Every field in the container is emptied, including ones made inactive.
            if( child.GetComponent<InputField>().text != "0" || child.GetComponent<InputField>().text != "")
            {
                child.GetComponent<InputField>().text = "";
            }
        }
        // Saving right away keeps the cleared state if the app closes.
        SaveSystem.SaveList(gameObject);
    }

    public void SaveData()
    {
        SavePart();
        Debug.Log("Saving");
        SaveSystem.SaveList(gameObject);
    }

    public void LoadData()
    {
        SavedData data = SaveSystem.LoadData();
        // The saved array keeps whatever size it was written with; a saved null array leaves
        // SavedParts null.
        SavedParts = data.data;

        LoadParts();
    }

    //filter through saved data array to only load current scene's data; contributed to removing any work arounds through gameObject.find/destroy
    private void LoadParts()
    {
        for (int i = 0; i < maxParts-1; i++)
        {
            // Empty rows (column 1 is 0, as SavePart tells them) are skipped.
            if (SavedParts[i, 1] != 0 && SavedParts[i, 0] == sceneIndex)
            {
                // Fields must be named "InputField_" plus the part index that was stored in column
                // 1.
                GameObject.Find("InputField_" + SavedParts[i,1]).GetComponent<InputField>().text = SavedParts[i, 3].ToString();
            }
        }
    }

    int maxParts = 25;

    string defaultPath = @"C:/OrderLists/OrderList.txt";
}

//class to useful for filtering data between each scene change; especially when used with a dictionary
//generally unneccessary outside of classroom program
[Serializable]
public class SavedData
{
    public int[,] data;
    public float textSize;
    public SavedData (GameObject manager)
    {
        // This stores the live array rather than a copy.
        data = manager.GetComponent<SaveToList>().SavedParts;
    }

    internal SavedData ()
    {
    }
}
