/*
 * Mirrors a row of 28 sensor children onto a matching set of 28 map icons once per physics step.
 * First it moves itself so its x is the truncated x of the CameraContainer object, which carries
 * its children along with the camera. Then it reads the OnBlock flag from the MapColDetect
 * component on each of its children and copies it into the LNode fields. Child i of this object
 * drives child i of the object named MiniMap: that icon is shown when the flag is true and hidden
 * when it is false. Both hierarchies must therefore keep the same child order and hold at least 28
 * children.
 */
using UnityEngine;

/// <summary>
/// All the work happens in FixedUpdate and Start is empty, so nothing is cached and every reference
/// is looked up again on each physics step.
/// </summary>
public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// Camera x cast to int, which truncates toward zero: 12.8 becomes 12 and -3.7 becomes -3. This
    /// object therefore moves in whole-unit steps while the camera moves smoothly.
    /// </summary>
    public int DisTracker;
    /// <summary>
    /// Parent of the map icons, whose children are switched on and off below by index.
    /// </summary>
    private GameObject Map;

    /// <summary>
    /// Latest OnBlock value of the sensor child with the same index, from LNode0 for child 0 up to
    /// LNode27 for child 27. They are overwritten every step, so a value set from outside lasts
    /// only until the next FixedUpdate.
    /// </summary>
    public bool LNode0;
    public bool LNode1;
    public bool LNode2;
    public bool LNode3;
    public bool LNode4;
    public bool LNode5;
    public bool LNode6;
    public bool LNode7;
    public bool LNode8;
    public bool LNode9;
    public bool LNode10;
    public bool LNode11;
    public bool LNode12;
    public bool LNode13;
    public bool LNode14;
    public bool LNode15;
    public bool LNode16;
    public bool LNode17;
    public bool LNode18;
    public bool LNode19;
    public bool LNode20;
    public bool LNode21;
    public bool LNode22;
    public bool LNode23;
    public bool LNode24;
    public bool LNode25;
    public bool LNode26;
    public bool LNode27;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Called once per physics step
    void FixedUpdate()
    {
        // Updates this position of object to align with the camera position

        DisTracker = (int)(GameObject.Find("CameraContainer").transform.position.x);

        // GameObject.Find returns null when no active object has this name, and the Map.transform
        // calls below would then throw.
        Map = GameObject.Find("MiniMap");

        
        // The new position combines the truncated camera x with this object's current y. Assigning
        // a Vector2 to transform.position converts it to a Vector3 with z set to 0, so any nonzero
        // z on this object is lost every step.
        Vector2 pos;
        pos.x = DisTracker;
        pos.y = gameObject.transform.position.y;
        gameObject.transform.position = pos;


        // Sensors are read by child index, so reordering or inserting children shifts which icon
        // each one controls. Each child needs a MapColDetect component; otherwise GetComponent
        // returns null and reading OnBlock throws.
        LNode0 = gameObject.transform.GetChild(0).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode1 = gameObject.transform.GetChild(1).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode2 = gameObject.transform.GetChild(2).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode3 = gameObject.transform.GetChild(3).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode4 = gameObject.transform.GetChild(4).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode5 = gameObject.transform.GetChild(5).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode6 = gameObject.transform.GetChild(6).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode7 = gameObject.transform.GetChild(7).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode8 = gameObject.transform.GetChild(8).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode9 = gameObject.transform.GetChild(9).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode10 = gameObject.transform.GetChild(10).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode11 = gameObject.transform.GetChild(11).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode12 = gameObject.transform.GetChild(12).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode13 = gameObject.transform.GetChild(13).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode14 = gameObject.transform.GetChild(14).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode15 = gameObject.transform.GetChild(15).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode16 = gameObject.transform.GetChild(16).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode17 = gameObject.transform.GetChild(17).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode18 = gameObject.transform.GetChild(18).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode19 = gameObject.transform.GetChild(19).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode20 = gameObject.transform.GetChild(20).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode21 = gameObject.transform.GetChild(21).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode22 = gameObject.transform.GetChild(22).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode23 = gameObject.transform.GetChild(23).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode24 = gameObject.transform.GetChild(24).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode25 = gameObject.transform.GetChild(25).gameObject.GetComponent<MapColDetect>().OnBlock;
        LNode26 = gameObject.transform.GetChild(26).gameObject.GetComponent<MapColDetect>().OnBlock;
        // Index 27 is the last one read, so this object needs at least 28 children. Any children
        // past that are ignored.
        LNode27 = gameObject.transform.GetChild(27).gameObject.GetComponent<MapColDetect>().OnBlock;

        // Each block sets an icon's active state to match its flag on every step, in both
        // directions. A hidden icon reappears as soon as its sensor reports OnBlock true again,
        // and any outside change to these icons is overridden within one physics step.
        if (LNode0 == false) 
        {
         Map.transform.GetChild(0).gameObject.SetActive(false);
        }
        // changes the "is activated" to false: basically takes these nodes off the map
        else 
        {
            Map.transform.GetChild(0).gameObject.SetActive(true);
        }

        if (LNode1 == false)
        {
            Map.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(1).gameObject.SetActive(true);
        }

        if (LNode2 == false)
        {
            Map.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(2).gameObject.SetActive(true);
        }

        if (LNode3 == false)
        {
            Map.transform.GetChild(3).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(3).gameObject.SetActive(true);
        }

        if (LNode4 == false)
        {
            Map.transform.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(4).gameObject.SetActive(true);
        }

        if (LNode5 == false)
        {
            Map.transform.GetChild(5).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(5).gameObject.SetActive(true);
        }

        if (LNode6 == false)
        {
            Map.transform.GetChild(6).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(6).gameObject.SetActive(true);
        }

        if (LNode7 == false)
        {
            Map.transform.GetChild(7).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(7).gameObject.SetActive(true);
        }

        if (LNode8 == false)
        {
            Map.transform.GetChild(8).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(8).gameObject.SetActive(true);
        }

        if (LNode9 == false)
        {
            Map.transform.GetChild(9).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(9).gameObject.SetActive(true);
        }

        if (LNode10 == false)
        {
            Map.transform.GetChild(10).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(10).gameObject.SetActive(true);
        }

        if (LNode11 == false)
        {
            Map.transform.GetChild(11).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(11).gameObject.SetActive(true);
        }

        if (LNode12 == false)
        {
            Map.transform.GetChild(12).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(12).gameObject.SetActive(true);
        }

        if (LNode13 == false)
        {
            Map.transform.GetChild(13).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(13).gameObject.SetActive(true);
        }

        if (LNode14 == false)
        {
            Map.transform.GetChild(14).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(14).gameObject.SetActive(true);
        }

        if (LNode15 == false)
        {
            Map.transform.GetChild(15).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(15).gameObject.SetActive(true);
        }

        if (LNode16 == false)
        {
            Map.transform.GetChild(16).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(16).gameObject.SetActive(true);
        }

        if (LNode17 == false)
        {
            Map.transform.GetChild(17).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(17).gameObject.SetActive(true);
        }

        if (LNode18 == false)
        {
            Map.transform.GetChild(18).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(18).gameObject.SetActive(true);
        }

        if (LNode19 == false)
        {
            Map.transform.GetChild(19).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(19).gameObject.SetActive(true);
        }

        if (LNode20 == false)
        {
            Map.transform.GetChild(20).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(20).gameObject.SetActive(true);
        }

        if (LNode21 == false)
        {
            Map.transform.GetChild(21).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(21).gameObject.SetActive(true);
        }

        if (LNode22 == false)
        {
            Map.transform.GetChild(22).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(22).gameObject.SetActive(true);
        }

        if (LNode23 == false)
        {
            Map.transform.GetChild(23).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(23).gameObject.SetActive(true);
        }

        if (LNode24 == false)
        {
            Map.transform.GetChild(24).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(24).gameObject.SetActive(true);
        }

        if (LNode25 == false)
        {
            Map.transform.GetChild(25).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(25).gameObject.SetActive(true);
        }

        if (LNode26 == false)
        {
            Map.transform.GetChild(26).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(26).gameObject.SetActive(true);
        }

        // Map child 27 is the last icon handled; icons at higher indices keep whatever active
        // state they already had.
        if (LNode27 == false)
        {
            Map.transform.GetChild(27).gameObject.SetActive(false);
        }
        else
        {
            Map.transform.GetChild(27).gameObject.SetActive(true);
        }

    }
}
