using UnityEngine; 
using UnityEngine.UI;

public class UI_Manager : MonoBehaviour {

    [Header("***Set Number of Parts***")]
    //sets number of parts each model has that the user can order
    public int numberOfParts;

    //Used to disable UI elements
    GameObject ButtonPanel;
    GameObject QuantityEmpty;

    //Used to determine font size of the txt
    public GameObject TextPanel;
    public Slider FontSize;
    int size;

    // Use this for initialization 
    void Start () {
        ButtonPanel = GameObject.Find("Button_Panel");
        QuantityEmpty = GameObject.Find("OrderedQuantity_Empty");
        SetPartButtons(numberOfParts);
    }

    public void SetPartButtons(int number)
    {
        // The panels hold 25 slots; everything from numberOfParts up is cleared and disabled.
        for(int i = number; i < 25; i++)
        {
            ButtonPanel.transform.GetChild(i).GetComponent<Button>().interactable = false;
            QuantityEmpty.transform.GetChild(i).GetComponent<InputField>().text = "";
            QuantityEmpty.transform.GetChild(i).GetComponent<InputField>().interactable = false;
        }
    }

    public void SetFontSize()
    {
        // A fractional slider value does not parse as an int and leaves size at 0.
        int.TryParse(FontSize.value.ToString(), out size); //get value of Font slider
        foreach(Transform child in TextPanel.transform) 
        {
            child.GetComponent<Text>().fontSize = size;
        }
    }

    public void ChangePath(string userPath)
    {
        //user input field set to this function on the export file; this code could be simplified to not include base file path
        //userPath could be direct path
        gameObject.GetComponent<SaveToList>().exportPath = @"C:/OrderLists/" + "OrderList_" + userPath + ".txt";
    }
}
