/*
 * Runs a per-batch likelihood loop between message ports and a GPU routine. After a warm-up, and
 * once every port is connected, it reads the head pose once. For each batch it takes the real
 * camera frame and an arm bottle whose first popped value is a particle count, followed by sixteen
 * joint angles per particle. One particle is unpacked into the junta fields per frame, and rotator
 * scripts read those fields to pose the model. When the count runs out, readframe scores the
 * rendered textures against the real image with CudaEdgeLikelihood and publishes 200 scaled
 * values.
 */
using System;
using System.Collections;
using System.Timers;
using UnityEngine;
using System.Runtime.InteropServices;
                        

                            
using Emgu;
using Emgu.CV;
using Emgu.CV.Structure;
using Emgu.Util;


public class ControladorLA : MonoBehaviour
    {
        /// <summary>
        /// Angles for the particle being posed, popped from EncodersRA once per frame. Each ...last
        /// field holds the angle a rotator has already applied, so rotators turn their part by the
        /// difference.
        /// </summary>
        public float junta0; public float junta0last;
        public float junta1; public float junta1last;
        public float junta2;
        public float junta2last;
        public float junta3;
        public float junta3last;
        public float junta4;
        public float junta4last;
        public float junta5;
        public float junta5last;
        public float junta6;
        public float junta6last;
        public float junta7;
        public float junta7last;
        public float junta8;
        public float junta8last;
        public float junta9;
        public float junta9last;
        public float junta10;
        public float junta10last;
        public float junta11;
        public float junta11last;
        public float junta12;
        public float junta12last;
        public float junta13;
        public float junta13last;
        public float junta14;
        public float junta14last;
        public float junta15; public float junta15last;

        /// <summary>
        /// Head angles, read once when estimation starts; the ...last fields let head rotators
        /// apply only the change.
        /// </summary>
        public float Hj0last; public float Hj0;
        public float Hj1last; public float Hj1;
        public float Hj2last; public float Hj2;
        public float Hj3last; public float Hj3;

    // edgeverification
    [DllImport("CUDAcompareEdge2", EntryPoint = "CudaEdgeLikelihood")]
    public static extern IntPtr CudaEdgeLikelihood(int height, int width, IntPtr[] ID, IntPtr ID_Real, IntPtr Im_Real, int align, int widthStep, int channels);
      
    IntPtr ptr2;
    IntPtr ptr;
    IntPtr ptr_lik;

    Bottle LikelihoodBottle;
    bool UpdateImage = false;
    public int particle=-1;
    private ImageRgb ImagemOlho=new ImageRgb();
    BufferedPortBottle EncoderPort = new BufferedPortBottle();
    BufferedPortBottle HeadPort = new BufferedPortBottle();
    BufferedPortBottle Likelihood_Port = new BufferedPortBottle();
    
    GCHandle handle = new GCHandle();
    /// <summary>
    /// Staging buffer for one camera frame. The copy from the incoming image reads exactly this
    /// many bytes, so that image must hold at least 460800 bytes.
    /// </summary>
    private byte[] rawData = new byte[460800];
// 240*640*3


    int n_particles;
    public float Sigma = 5;
    /// <summary>
    /// Real frame as a 640-wide, 240-high Bgr image; readframe passes its pixel buffer and row
    /// layout to the native routine.
    /// </summary>
    Emgu.CV.Image<Emgu.CV.Structure.Bgr, Byte> RealPicture = new Emgu.CV.Image<Emgu.CV.Structure.Bgr, Byte>(640, 240);

    /// <summary>
    /// Raw scores copied back from CudaEdgeLikelihood, one per texture slot; 200 matches the k %
    /// 200 cycle of LeftEye_LA.
    /// </summary>
    int[] likelihood = new int[200];
    double[] likelihoodD = new double[200];

    double up = new double();
    double down = new double();

    IntPtr[] id_texture;
    
    
    Texture2D RealTexture;
    IntPtr id_RealTexture;
    Bottle EncodersRA = new Bottle();
    Bottle EncodersHead = new Bottle();
    private bool finished=true;
    bool FirstTime= true;
    bool second = true;
    int count = 0;

    private BufferedPortImageRgb Olhos = new BufferedPortImageRgb();

    void Awake()
        {
            // Each Update unpacks only one particle, so a high frame-rate cap keeps frame pacing
            // from stretching a batch.
            Application.targetFrameRate = 4000;
            Debug.Log("Awake called.");
        }

        void Start()
            {


                #region Abrir Portos - Prior da figura a obter (mão, ou braço), encoders do robô, portos para criar a janela, obter as posições do cromossomas
                Debug.Log("Start called.");

                Network.init();

                bool ok = false;
                // Each open is retried until it succeeds, so Start does not return while a port
                // cannot be opened.
                while (!ok)
                    {
                    ok = EncoderPort.open("/EdgeSim/leftArm:i");

                    }

            ok = false;
            while (!ok)
            {
                ok = HeadPort.open("/EdgeSim/head:i");

            }

            ok = false;
            while (!ok)

            {
                ok = Likelihood_Port.open("/EdgeSim/likelihood:o");
            }

            ok = false;
            while (!ok)

            {
                ok = Olhos.open("/EdgeSim/cam:i");
            }

            #endregion

            #region Texturas do olho direito
            ok = false;
            RealTexture = new Texture2D(640, 240);
            id_RealTexture = RealTexture.GetNativeTexturePtr();

            #endregion
        }

        void Update()
            {
        // Warm-up: the first 255 calls only raise count from 0 to 255 and return, so no port is
        // read in those frames.
        if (count<255)
            {
                count++;
                return;
            }
                if (FirstTime)
                {

                    // Estimation waits until all three inputs have a sender and the likelihood
                    // output has a reader; until then FirstTime stays set.
                    if (EncoderPort.getInputCount() <= 0 || HeadPort.getInputCount() <= 0 || Olhos.getInputCount() <= 0 || Likelihood_Port.getOutputCount() <= 0)
                    {
                        return;
                    }

                    #region Estado inicial da cabeça

                    EncodersHead = HeadPort.read();

                    Debug.Log("Start Estimation");

                    // Two values are popped and dropped, the next four become Hj3 down to Hj0, and
                    // the port is then closed, so the head pose is taken once.
                    EncodersHead.pop(); EncodersHead.pop();
                    Hj3 = (float) EncodersHead.pop().asDouble();
                    Hj2 = (float) EncodersHead.pop().asDouble();
                    Hj1 = (float) EncodersHead.pop().asDouble();
                    Hj0 = (float) EncodersHead.pop().asDouble();


                    HeadPort.close();
                    #endregion

                    #region array para copiar a imagem do robô virtual para gpu e posterior comparação
                    // The right-eye camera's native texture pointers are fetched once and passed
                    // as the ID array on every GPU call.
                    id_texture = GameObject.Find("RightEyeCam").GetComponent<cameraRight>().NativeTexturePtrs;

                    #endregion

                    ptr_lik = IntPtr.Zero;
                    FirstTime = false;

                } else
                {
                    if (finished)
                    {
                        System.GC.Collect();
                        EncodersRA = EncoderPort.read();
                        ImagemOlho = Olhos.read();


                        // The eye image's bytes go to rawData and then into RealPicture's pixel
                        // array, which is pinned only while it is copied so it has a fixed
                        // address.
                        Marshal.Copy(ImagemOlho.getRawImage(), rawData, 0, rawData.Length); //cria array de 640*240*3
                        handle = GCHandle.Alloc(RealPicture.Data, GCHandleType.Pinned); //Creates a GCHandle that uses type, and pins the object specified by the GCHandle.

                        ptr = handle.AddrOfPinnedObject();

                        Marshal.Copy(rawData, 0, ptr, rawData.Length);

                        // On a fresh bottle the first pop is the particle count, and the joint
                        // values come after it.
                        n_particles = EncodersRA.pop().asInt(); //numero de particulas a ser calculado
                        finished = false;
                        UpdateImage = true;

                        handle.Free(); //Releases a GCHandle

                        LikelihoodBottle = Likelihood_Port.prepare();



                        // Both counters restart at 0 for the new batch; LeftEye_LA sends its
                        // gathered points whenever k is 0 in its LateUpdate.
                        GameObject.Find("RightEyeCam").GetComponent<cameraRight>().TextureIndex = 0;
                        GameObject.Find("LeftEyeCam").GetComponent<LeftEye_LA>().k = 0;
                    }

                    // Sixteen pops per frame fill junta15 down to junta0, so the sender's value
                    // order must match this sequence.
                    junta15 = (float)EncodersRA.pop().asDouble();
                    junta14 = (float)EncodersRA.pop().asDouble();
                    junta13 = (float)EncodersRA.pop().asDouble();
                    junta12 = (float) EncodersRA.pop().asDouble();
                    junta11 = (float)EncodersRA.pop().asDouble();
                    junta10 = (float)EncodersRA.pop().asDouble();
                    junta9  = (float)EncodersRA.pop().asDouble();
                    junta8  = (float)EncodersRA.pop().asDouble();
                    junta7  = (float)EncodersRA.pop().asDouble();
                    junta6  = (float)EncodersRA.pop().asDouble();
                    junta5  = (float)EncodersRA.pop().asDouble();
                    junta4  = (float)EncodersRA.pop().asDouble();
                    junta3  = (float)EncodersRA.pop().asDouble();
                    junta2  = (float)EncodersRA.pop().asDouble();
                    junta1  = (float)EncodersRA.pop().asDouble();
                    junta0 = (float)EncodersRA.pop().asDouble();
                    


                    // Example: with a count of 3, the count goes 2, 1, 0 over three frames and the
                    // batch ends on the third. A count of 0 or less still consumes one set of
                    // joints.
                    n_particles--;
                    if (n_particles <= 0) {
                        finished = true;
                        
                        StartCoroutine(readframe());

                    }
                }
            }
   
        
        void OnDestroy()
        {
            EncoderPort.close();
            HeadPort.close();
            Likelihood_Port.close();
            Olhos.close();
            Network.fini();
        }

        IEnumerator readframe()
        {

            // Waiting for the end of the frame lets this frame's rendering finish before the
            // native comparison runs.
            yield return new WaitForEndOfFrame();

            #region Calcular likelihood depois de copiar textura (mais rapido que por pixeis)
            id_RealTexture = RealTexture.GetNativeTexturePtr(); //id textura imagem real

            IntPtr expP = CudaEdgeLikelihood(240, 640, id_texture, id_RealTexture, RealPicture.MIplImage.imageData, RealPicture.MIplImage.align, RealPicture.MIplImage.widthStep, RealPicture.MIplImage.nChannels);
            
            
            // The returned pointer is read as 200 ints, so the native side must supply at least
            // that many.
            Marshal.Copy(expP, likelihood, 0, 200);
        
            #endregion

            LikelihoodBottle=Likelihood_Port.prepare();
            LikelihoodBottle.clear();
            for (int i=0;i<200;i++)
                {
                // Scores are divided by 1000 into doubles, for example 1234 becomes 1.234, and
                // sent as one bottle of 200 values.
                LikelihoodBottle.addDouble(likelihood[i]/1000.0);
                }

            Likelihood_Port.write();
        }
    
    }
