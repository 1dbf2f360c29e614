using UnityEngine;

/// <summary>
/// Splits the view between two cameras on the f and h keys, keeping each camera's outer edge fixed.
/// </summary>
public class ScreenSplitter : MonoBehaviour
{
    public Camera leftCamera;
    public Camera rightCamera;
    public float splitSpeed = 0.1f;

    [Range(0, 1)]
    public float screenSplitRatio = 0.5f;      //variável para receber o valor de quanto do céu cada tela usa

    private Bounds initialLeftBounds;
    private Bounds initialRightBounds;

    //Converte as características da câmera em um objeto para informar as dimensões do background e da tela
    private Bounds GetCameraBounds(Camera camera) {

        // Assumes orthographic cameras; the width follows each camera's current aspect.
        var camHeight = camera.orthographicSize * 2f;
        var camWidth = camHeight * camera.aspect;
        return new Bounds(camera.transform.position, new Vector3(camWidth, camHeight));
    }

    // Start is called before the first frame update
    void Start()
    {
        //configurando o rect que indica onde esta localizado o viewport indice 0,0 0,5 1,1 que indica, vertical eixo x, vertical eixoY, horizontal eixo X, horizontal eixo Y

        leftCamera.rect = new Rect(0, 0, 1, 1);
        // Both start full screen so the initial bounds are taken over the whole view.
        rightCamera.rect = new Rect(0, 0, 1, 1);

        // The outer edges recorded here stay as the fixed anchors for every later resize.
        initialLeftBounds = GetCameraBounds(leftCamera);
        initialRightBounds = GetCameraBounds(rightCamera);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("f")) {
            // Rate in ratio per second; at 0.1 a full sweep takes 10 seconds.
            screenSplitRatio -= (splitSpeed * Time.deltaTime);

        } else if (Input.GetKey("h")) {
            screenSplitRatio += (splitSpeed * Time.deltaTime);
        }
        screenSplitRatio = Mathf.Clamp(screenSplitRatio, 0f, 1f);
        
        // At 0 or 1 the rects keep their last state, and change again as soon as the ratio moves
        // back.
        if(screenSplitRatio > 0 && screenSplitRatio < 1)    //condição para que o ratio não passe do limite de 0% e 100% do viewport 
        {
            //configurando os dois rects de cada câmera vazia, ela indica o viewport <-x,y  tamanhoX,Y->
            // espelha o rect da left com base no rect da right para ficar "perfeito"
            leftCamera.rect = new Rect(0, 0, screenSplitRatio, 1);
            rightCamera.rect = new Rect(screenSplitRatio, 0, 1 - screenSplitRatio, 1);

            // The aspect follows the narrower rect, so each camera moves to keep its outer edge on
            // the start bound.
            leftCamera.transform.position = GetNewCameraPosition(leftCamera, initialLeftBounds.min.x, true);
            rightCamera.transform.position = GetNewCameraPosition(rightCamera, initialRightBounds.max.x, false);
        }
    
    }

    private Vector3 GetNewCameraPosition(Camera camera, float initialX, bool anchorLeft){
        Bounds cameraBounds = GetCameraBounds(camera);
        // A left edge at -8 with half width 3 puts the centre at -5.
        var newPosX = anchorLeft ? 
            initialX + cameraBounds.extents.x
            : initialX - cameraBounds.extents.x;
        var pos = camera.transform.position;

        return new Vector3(newPosX, pos.y, pos.z);

    }
}
