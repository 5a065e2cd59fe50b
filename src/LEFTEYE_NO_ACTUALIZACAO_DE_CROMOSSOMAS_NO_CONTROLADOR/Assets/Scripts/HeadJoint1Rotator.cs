using UnityEngine;

public class HeadJoint1Rotator : MonoBehaviour {

    GameObject go;
    Controlador controlo;
    // Use this for initialization
    void Start()
    {
        go = GameObject.Find("GameManager");
        controlo = go.GetComponent<Controlador>();
    }

    // Update is called once per frame
    void Update()
    {
        // Turns by the full change in degrees and stores it at once, so each change is applied
        // only once; 0 to 5 turns by 5.
        if (controlo.Hj1 - controlo.Hj1last != 0)
        {
            transform.Rotate(new Vector3(0, 0, -1), (controlo.Hj1 - controlo.Hj1last));
            controlo.Hj1last = controlo.Hj1;
        }
    }
}
