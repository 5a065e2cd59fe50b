/*
 * Turns this object about local -z by half of each change in ControladorLA's junta12; for example,
 * 10 to 16 gives 3 degrees.
 */
using UnityEngine;

public class LeftJoint12RotatorA : MonoBehaviour {

    GameObject go;
    ControladorLA controlo;
    // Use this for initialization
    void Start()
    {
        go = GameObject.Find("GameManagerL");
        controlo = go.GetComponent<ControladorLA>();
    }

    // Update is called once per frame
    void Update()
    {


        if (controlo.junta12 - controlo.junta12last != 0)
        {
            transform.Rotate(new Vector3(0, 0, -1), (controlo.junta12 - controlo.junta12last) / 2);
        }
    }

    void LateUpdate()
    {
        // junta12last is set after all Updates, so LeftJoint12RotatorB sees the same change this
        // frame.
        controlo.junta12last = controlo.junta12;
    }
}
