/*
 * Rotates this object about local -z by each change in ControladorLA's junta11 and stores the new
 * value at once, so only this script applies the change.
 */
using UnityEngine;

public class LeftJoint11Rotator : MonoBehaviour {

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


        if (controlo.junta11 - controlo.junta11last != 0)
        {
            transform.Rotate(new Vector3(0, 0, -1), (controlo.junta11 - controlo.junta11last));
            controlo.junta11last = controlo.junta11;
        }
    }
}
