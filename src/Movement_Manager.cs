/*
 * Turns mouse input into view changes on Part_Empty: left drag spins the model and orbits the
 * camera, right drag slides the model, middle click puts back the starting pose, and the wheel
 * scales the model. Start must run before any reset, because it stores the camera pose that
 * ResetModel restores.
 */
using UnityEngine; 

public class Movement_Manager : MonoBehaviour {

    public float speed = 10f;
    public GameObject model;
    public Quaternion startRotation;
    public Vector3 startPosition;

    private Vector3 zero = new Vector3(0,0,0);

    // Use this for initialization 
    public void Start () {
        model = GameObject.Find("Part_Empty");
        startRotation = Camera.main.transform.localRotation;
        startPosition = Camera.main.transform.localPosition;
    }

    // Update is called once per frame 
    public void Update () {
        // Only one of the three buttons acts in a frame, and left takes priority; scrolling is
        // handled whatever the buttons do.
        if (Input.GetMouseButton(0))
        {
            RotateModel();
        }
        else if (Input.GetMouseButton(1))
        {
            MoveModel();
        }
        else if (Input.GetMouseButtonDown(2))
        {
            ResetModel();
        }
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            Scale();
        }
    }

    void Scale()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        // The scroll value is added to every axis. Example: scale 1 with scroll 0.1 becomes 1.1;
        // a step that would give zero or negative scale is left out.
        if (model.transform.localScale.x + scroll > 0)
        {
            model.transform.localScale = model.transform.localScale + new Vector3(scroll, scroll, scroll);
        }
    }

    void ResetModel()
    {
        model.transform.localPosition = zero;
        model.transform.localRotation = Quaternion.identity;
        Camera.main.transform.localPosition = startPosition;
        Camera.main.transform.localRotation = startRotation;
        model.transform.localScale = new Vector3(1, 1, 1);

    }

    void RotateModel()
    {
        // The axis value is scaled to degrees: with speed 10, a mouse axis of 1 gives 10 * 30 *
        // 0.01745, which is about 5.2 degrees.
        float RotateX = Input.GetAxis("Mouse X") * speed * 30 * Mathf.Deg2Rad;
        float RotateY = Input.GetAxis("Mouse Y") * speed * 30 * Mathf.Deg2Rad;
        model.transform.Rotate(Vector3.up, -RotateX);
        Camera.main.transform.RotateAround(zero, Vector3.right, -RotateY);
        
    }

    void MoveModel()
    {
        // With speed 10, each unit of mouse axis moves the model 0.05 along local x or y.
        model.transform.localPosition = model.transform.localPosition + new Vector3((Input.GetAxis("Mouse X") * speed * 0.005f), 0, 0);
        model.transform.localPosition = model.transform.localPosition + new Vector3(0, (Input.GetAxis("Mouse Y") * speed * 0.005f), 0);
    }
}
