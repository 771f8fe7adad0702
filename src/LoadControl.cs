using UnityEngine;
using UnityEngine.UI;

public class LoadControl : MonoBehaviour
{//gear image that rotates while loading assets

    public float rotAngle = 0;
    public Vector3 pivotPnt;
    public Vector3 pivotAxs;
    public float moveRate;
    public float timer;

    void Start()
    {
        startLoad();
    }

    private void startLoad()
    {//initializing center property, axis, and rotate speed  
        // The pivot point is the middle of the screen in pixels, and the z axis means rotation
        // happens in the screen plane.
        pivotPnt = new Vector3(Screen.width * .5f, Screen.height * .5f, 0);
        pivotAxs = new Vector3(0, 0, .5f);
        moveRate = 2f;
        timer = Time.time;
    }

    private void LateUpdate()
    {//rotates the gear image by the amount set at pivotAxs
        if (Time.time > timer)
        {
            GetComponent<RectTransform>().RotateAround(pivotPnt, pivotAxs, moveRate);
            rotSOverTime();
        }
    }

    public void rotSOverTime()
    {//load game when rotated one full cycle
        // Each frame adds moveRate degrees; with a rate of 2 the turn passes 358 after 180 frames,
        // and then the scene loads.
        if (rotAngle <= 358)//goes by 2 per 360
            rotAngle += moveRate;//2 degrees are moved over in an iteration
        else
        {
            // Pushes the timer far into the future so that no further rotations run before the new
            // scene appears.
            timer = Time.time * 20;
            Application.LoadLevel("Sc");
        }
    }
}
