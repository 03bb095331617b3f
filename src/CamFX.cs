/*
 * Switches the camera between a close follow on the player and its normal framing. Each physics
 * step it eases three things together: the orthographic size, the camera position and the value of
 * the TimeSlider UI slider. While camLock is set it pulls toward the player, size 2 and slider
 * value 0.1. Once camLock is cleared, EndZoom keeps a reverse ease running toward CameraContainer,
 * size 4.5 and value 1, then snaps the camera back and re-enables PixelPerfectCamera.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;


public class CamFX : MonoBehaviour
{

    Camera Cam;
    public float ZoomLvl;
    public bool camLock;
    Vector3 NewPos;
    Vector3 OriginalPos;
    /// <summary>
    /// Zoom-in progress. Each step lerps from the current values, so the approach speeds up as t
    /// grows and lands on the target once t reaches 1, where Mathf.Lerp clamps.
    /// </summary>
    float t;
    public float t2;
    GameObject PlayerObj;
    bool EndZoom;
    GameObject TimeObj;
    float TimeScale;
    float CurScale;
    // Start is called before the first frame update
    void Start()
    {
        Cam = Camera.main;
        OriginalPos = GameObject.Find("CameraContainer").transform.position;
        EndZoom = false;
    }

    void FixedUpdate()
    {
        PlayerObj = GameObject.Find("Player");
        TimeObj = GameObject.Find("TimeSlider");
        if (camLock == true)
        {
            TimeScale = 0.1f;                
            EndZoom = true;
            
            ZoomLvl = 2f;
            t2 = 0;
            // Stays off for the whole zoom. It is switched back on only in the snap branch, after
            // the zoom-out has finished.
            GetComponent<PixelPerfectCamera>().enabled = false;
            NewPos.x = PlayerObj.transform.position.x;
            NewPos.y = PlayerObj.transform.position.y;
            NewPos.z = -10f;
            // With a 0.02 s physics step, t gains 0.01 per step and reaches 1 after 100 steps (2
            // s).
            t += Time.deltaTime/2;
            CurScale = TimeObj.GetComponent<Slider>().value;
            CurScale = Mathf.Lerp(CurScale, TimeScale, t);
            TimeObj.GetComponent<Slider>().value = CurScale;
            Cam.orthographicSize = Mathf.Lerp(Cam.orthographicSize, ZoomLvl, t);
            transform.position = Vector3.Lerp(this.gameObject.transform.position, NewPos, t);
        }
        else
        {
            t = 0f;
            TimeScale = 1f;
            ZoomLvl = 4.5f;
            OriginalPos = GameObject.Find("CameraContainer").transform.position;
            OriginalPos.z = -10f;
            if (EndZoom == true)
            {
                // The zoom-out runs four times as fast. At 0.04 per 0.02 s step, t2 passes 1 after
                // 25 steps and passes 2, ending the ease, after about 51.
                t2 += Time.deltaTime*2;
                CurScale = TimeObj.GetComponent<Slider>().value;
                CurScale = Mathf.Lerp(CurScale, TimeScale, t2);
                TimeObj.GetComponent<Slider>().value = CurScale;
                transform.position = Vector3.Lerp(this.gameObject.transform.position, OriginalPos, t2);
                Cam.orthographicSize = Mathf.Lerp(Cam.orthographicSize, ZoomLvl, t2);
            }
            else
            {
                GetComponent<PixelPerfectCamera>().enabled = true;
                this.gameObject.transform.position = OriginalPos;
            }
            // t2 is reset only when camLock is set again. Past 2, the else branch takes over and
            // holds the camera exactly on CameraContainer each step.
            if(t2 > 2)
            {
                EndZoom = false;
            }

        }



        
        
                
    }
}
