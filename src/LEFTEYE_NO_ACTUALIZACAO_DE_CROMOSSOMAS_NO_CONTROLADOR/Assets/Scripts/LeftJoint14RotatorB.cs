/*
 * Applies half of each junta14 change as a rotation about local -z, alongside LeftJoint14RotatorA.
 */
using UnityEngine;

public class LeftJoint14RotatorB : MonoBehaviour {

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


        if (controlo.junta14 - controlo.junta14last != 0)
        {
            transform.Rotate(new Vector3(0, 0, -1), (controlo.junta14 - controlo.junta14last) / 2);
        }
    }

    void LateUpdate()
    {
        // junta14last is reset in LateUpdate so both junta14 rotators read the same difference
        // during Update.
        controlo.junta14last = controlo.junta14;
    }
}
