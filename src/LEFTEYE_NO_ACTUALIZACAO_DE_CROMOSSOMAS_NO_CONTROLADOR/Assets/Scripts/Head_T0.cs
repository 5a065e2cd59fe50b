using UnityEngine;

public class Head_T0 : MonoBehaviour {

    GameObject go;
    Controlador controlo;
    // Use this for initialization
    void Start() {
        go = GameObject.Find("GameManager");
        controlo = go.GetComponent<Controlador>();
    }

    // Update is called once per frame
    void Update() {


        // Turns by the full change in degrees and stores it immediately, so a change is applied
        // only once.
        if (controlo.Hj0 - controlo.Hj0last != 0)
        {
            transform.Rotate(new Vector3(0, 0, -1), (controlo.Hj0 - controlo.Hj0last));
            controlo.Hj0last = controlo.Hj0;
        }
    }
}
