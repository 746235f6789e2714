using UnityEngine;

public class ComposerController : MonoBehaviour
{
    public GameObject levelParent;
    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        // foreach over a Transform visits direct children only. Children without WallController
        // are skipped; the rest are prepared with 0 and their painter hidden.
        foreach (Transform item in levelParent.transform)
        {
            var controller = item.GetComponent<WallController>();
            if(controller != null)
            {
                controller.prepare(0);
                controller.showPainter(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
