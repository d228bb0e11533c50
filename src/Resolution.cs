using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Resolution : MonoBehaviour
{
    [SerializeField] int width;
    [SerializeField] int height;

    [SerializeField] CanvasScaler canvasScaler; //for ingame phone canvas transformation
    [SerializeField] DragDrop fishDrag; //so the fish won't snap back into the phone because everything is off by the scale factor

    private void Awake()
    {
        NewResolution(true); //must be in awake
    }

    private void NewResolution(bool calledFromAwake)
    {
        float reductionScale = GlobalData.GetScale(calledFromAwake); //related to whether or not the player has visited bedroom
        // For example, a 1920x1080 base at scale 0.8 gives 1536x864 in windowed mode.
        Screen.SetResolution(Mathf.RoundToInt(width * reductionScale), Mathf.RoundToInt(height * reductionScale), false);
        // Only scene index 1 has the canvas and the fish drag to rescale.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            canvasScaler.scaleFactor = reductionScale;

            fishDrag.SetScaleFactor(reductionScale);
        }
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F11))
        {
            CycleResolutions();
        }
    }

    private void CycleResolutions()
    {
        float scale = GlobalData.GetScale(false);
        // Exact float comparisons work here because only these three literal values are ever set;
        // any other value leaves the scale unchanged.
        if(scale == 0.5f)
        {
            GlobalData.SetScale(0.8f);
        }
        else if(scale == 0.8f)
        {
            GlobalData.SetScale(1f);
        }
        else if(scale == 1f)
        {
            GlobalData.SetScale(0.5f);
        }

        NewResolution(false);
    }
}
