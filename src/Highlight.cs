/*
 * Highlights one part of the model under Part_Empty's first child, picked either by clicking it in
 * the scene or by a numbered UI button, and tints the matching button. Start counts the children
 * that have no numeric name prefix and hands that count to SaveToList; ButtonPressed uses it to
 * skip those children. The last object, its own material and the last button are kept, so each new
 * pick restores the old one first.
 */
using UnityEngine; 
using UnityEngine.UI; 

public class Highlight : MonoBehaviour {

    //this script can be used to build the highlighting function for any similar classroom project

    [Header("Open_To_Other_Scripts")]
    [SerializeField]
    public int withoutPartNum;

    [Header("Button Highlight")]
    public ColorBlock buttonHighlight;

    [Header("Button Default")]
    public ColorBlock buttonDefault;

    public Material highlightMat;

    [Header("Testing")]
    GameObject model; 
    GameObject prevModel; 
    Material prevMat;

    GameObject button; 
    GameObject prevButton;
    GameObject selectedObj;

    // Use this for initialization 
    void Start () {
        model = GameObject.Find("Part_Empty").transform.GetChild(0).gameObject;
        foreach (Transform child in model.transform)
        {
            // A name with no number before the first underscore parses as 0, so that child is
            // counted as having no part.
            int.TryParse(child.name.Split('_')[0], out int partNum);
            if(partNum == 0)
            {
                withoutPartNum += 1;
            }
        }
        gameObject.GetComponent<SaveToList>().withoutPartNum = withoutPartNum;
    }

    // Update is called once per frame 
    void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            FireRaycast();
        }
    }

    public void ButtonPressed(int num)
    {
        if(prevModel != null)
        {
            prevModel.GetComponent<Renderer>().material = prevMat;
        }
        if(prevButton != null)
        {
            prevButton.GetComponent<Button>().colors = buttonDefault;
        }
        // Button numbers are shifted past the unnumbered children: with 2 of them, num 0 selects
        // child 2 and tints "Button (1)".
        selectedObj = model.transform.GetChild(num + withoutPartNum).gameObject;
        prevModel = selectedObj;
        prevMat = selectedObj.GetComponent<Renderer>().material;
        selectedObj.GetComponent<Renderer>().material = highlightMat;
        button = GameObject.Find("Button (" + (num + 1) + ")");
        button.GetComponent<Button>().colors = buttonHighlight;
        prevButton = button;
    }

    public void FireRaycast()
    {
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            if (hit.collider == null)
            {
                return;
            }
            if (prevModel != null)
            {
                prevModel.GetComponent<Renderer>().material = prevMat;
            }
            if (prevButton != null)
            {
                prevButton.GetComponent<Button>().colors = buttonDefault;
            }
            int.TryParse(hit.collider.gameObject.name.Split('_')[0], out int num);
            selectedObj = hit.collider.gameObject;
            // The material is read after the old one has been restored above, so clicking the same
            // object twice stores its own material and not the highlight.
            prevMat = selectedObj.GetComponent<Renderer>().material;
            selectedObj.GetComponent<Renderer>().material = highlightMat;
            prevModel = selectedObj;
            // Objects whose prefix is 0 or not a number are still highlighted, but every button
            // keeps its default colors.
            if (num != 0) {
                button = GameObject.Find("Button (" + num + ")");
                button.GetComponent<Button>().colors = buttonHighlight;
                prevButton = button;
            }
        }
    }

}
