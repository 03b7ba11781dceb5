using UnityEngine; 

//attach this script directly onto the model that has all three parts
public class HC_Anims : MonoBehaviour {

    public GameObject part; //switch out what part 

    public void anim()
    {

        if (part.activeInHierarchy)
        { //if showing part, change back to hydraulic cylinder
            // Child 0 of the part's parent is treated as the whole cylinder; the part and the
            // cylinder are never shown together.
            part.transform.parent.GetChild(0).gameObject.SetActive(true);
            part.SetActive(false);

        }
        else { //turn on specific part
            // Copy the cylinder's rotation first so the part appears in the same orientation the
            // user left the model in.
            part.transform.rotation = part.transform.parent.GetChild(0).rotation;
            part.transform.parent.GetChild(0).gameObject.SetActive(false);
            part.SetActive(true);
        }

    }
}
