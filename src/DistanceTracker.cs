/*
 * Shows the object's x position as a whole-metre distance in the DisScoreTxt text, which is found
 * by name each physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceTracker : MonoBehaviour
{
    public float DisScore;
    public string StrScore;
    GameObject Textbox;
    Text Txt;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        Textbox = GameObject.Find("DisScoreTxt");
        DisScore = this.gameObject.transform.position.x;
        // The cast truncates toward zero, so x = 12.9 shows "12m" and x = -0.5 shows "0m".
        int DisScoreInt = (int)DisScore;
        StrScore = DisScoreInt.ToString();
        Textbox.GetComponent<Text>().text = StrScore + "m";
    }
}
