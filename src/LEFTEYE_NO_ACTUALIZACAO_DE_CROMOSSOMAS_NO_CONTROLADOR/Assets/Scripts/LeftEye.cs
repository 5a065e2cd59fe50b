/*
 * Steps this camera through cameraRight's 200 render textures, one slot per frame, and after each
 * frame stores the screen positions of five fingers and the hand. Whenever k is 0 in LateUpdate,
 * the stored points are sent on the fingertips port. k returns to 0 after slot 199 wraps, or when
 * Controlador resets it at the start of a batch.
 */
using UnityEngine;



public class LeftEye : MonoBehaviour
{


    public Transform finger1;
    public Transform finger2;
    public Transform finger3;
    public Transform finger4;
    public Transform finger5;
    public Transform hand;
    int count = 0;
    /// <summary>
    /// k is the slot to render into next; kant is the slot assigned this frame.
    /// </summary>
    public int k=0;
    public int kant=0;
    public int id = -1;
    RenderTexture[] ListaTexturas_copy = new RenderTexture[200];

    Bottle fingertips = new Bottle();
    Bottle fingertipsSend = new Bottle();
    BufferedPortBottle fingersPort = new BufferedPortBottle();
    // Use this for initialization
    void Start()
    {
        
        id = GetComponent<Camera>().targetTexture.GetNativeTextureID();
        Network.init();
        fingersPort.open("/internalmodel/fingertips:o");
        fingertipsSend = fingersPort.prepare();
    }

    // Update is called once per frame
    void Update()
    {
        if(count<255)
            {
            count++;
        
        }

        // At count 250 the texture array reference is taken from cameraRight, and cycling begins
        // on the next frame.
        if (count==250)
        {
            k = 0;
    
            ListaTexturas_copy = GameObject.Find("RightEyeCam").GetComponent<cameraRight>().ListaTexturas;
        }

        if (count > 250)
        {
            // Each frame renders into slot k, then k advances modulo 200, so slot 199 is followed
            // by slot 0.
            GetComponent<Camera>().targetTexture = ListaTexturas_copy[k];
            kant = k;
            k++;
            k = k % 200;
        }
    }

    void OnDestroy()
    {
        fingersPort.close();
        Network.fini();
    }

    void LateUpdate()
    {
        Bottle b = new Bottle();



        if (count>250)
            {
            // Positions are in pixels of the texture just assigned: twelve doubles per frame, x
            // then y for each of the six transforms.
            Vector3 point = GetComponent<Camera>().WorldToScreenPoint(finger1.position);
            b.addDouble(point.x);
            b.addDouble(point.y);

            point = GetComponent<Camera>().WorldToScreenPoint(finger2.position);
            b.addDouble(point.x);
            b.addDouble(point.y);

            point = GetComponent<Camera>().WorldToScreenPoint(finger3.position);
            b.addDouble(point.x);
            b.addDouble(point.y);

            point = GetComponent<Camera>().WorldToScreenPoint(finger4.position);
            b.addDouble(point.x);
            b.addDouble(point.y);

            point = GetComponent<Camera>().WorldToScreenPoint(finger5.position);
            b.addDouble(point.x);
            b.addDouble(point.y);

            point = GetComponent<Camera>().WorldToScreenPoint(hand.position);
            b.addDouble(point.x);
            b.addDouble(point.y);

            fingertips.append(b);

            if (k == 0)
            {
                // The message closes with fingertips.size() and the marker "FIM"; the buffer is
                // then cleared and a new outgoing bottle is prepared.
                fingertips.addInt(fingertips.size());
                fingertips.addString("FIM");
                fingertipsSend.copy(fingertips);
                Debug.Log("FIM");
                fingersPort.write();
                fingertips.clear();
                fingertipsSend = fingersPort.prepare();
            }

        }

    }
}
