/*
 * Fits the view to screens whose aspect ratio is not about 16:9 by rescaling every listed camera.
 * Awake measures the screen once. StartResolution then places two bar copies at the current top
 * and bottom edges of each orthographic camera before resizing it, so the bars keep marking the
 * old 16:9 frame.
 */
using UnityEngine;

public class AllResolution : MonoBehaviour
{

    [SerializeField]
    private Camera[] camOrthographic;
    [SerializeField]
    private Camera[] camPerspective;

    [SerializeField]
    private GameObject blackBar;
    private float aspectRatio;

    Animator animator;

    void Awake()
    {
        float width = Screen.width;
        float height = Screen.height;
        // Screen aspect relative to 16:9: 1280x1024 gives 11520/16384 ≈ 0.70, and 1920x1080 gives
        // exactly 1.
        aspectRatio = (9f * width) / (16f * height);
        // Width over height times ten, truncated: 16:9 gives 17 and is left alone, 16:10 gives 16,
        // and 2340x1080 gives 21.
        if ((int)(width * 10f / height) != 17)
        {
            StartResolution();
        }
    }
    void StartResolution()
    {
        for (int i = 0; i < camOrthographic.Length; i++)
        {
            // The offset is the half-height, plus the bar texture height times its y scale over
            // 200, plus 0.2. Both bars end one unit further along z than the camera, because the
            // lower vector subtracts -1.
            Vector3 barUpPosition = camOrthographic[i].transform.position + new Vector3(0, camOrthographic[i].orthographicSize + blackBar.transform.localScale.y * blackBar.GetComponent<SpriteRenderer>().sprite.texture.height / 200 + 0.2f, 1);
            Vector3 barDownPosition = camOrthographic[i].transform.position - new Vector3(0, camOrthographic[i].orthographicSize + blackBar.transform.localScale.y * blackBar.GetComponent<SpriteRenderer>().sprite.texture.height / 200 + 0.2f, -1);
            GameObject barUp = Instantiate(blackBar, barUpPosition, Quaternion.identity);
            GameObject barDown = Instantiate(blackBar, barDownPosition, Quaternion.identity);
            barUp.transform.parent = camOrthographic[i].transform;
            barDown.transform.parent = camOrthographic[i].transform;
            barDown.GetComponent<SpriteRenderer>().sortingOrder = barUp.GetComponent<SpriteRenderer>().sortingOrder = 10;
            barUp.transform.rotation = Quaternion.Euler(0, 0, 180);
            // This must come after the bar positions are computed: at aspect 0.70 the size grows
            // about 1.42 times, which brings the bars into view.
            camOrthographic[i].orthographicSize /= aspectRatio;
        }
        for (int i = 0; i < camPerspective.Length; i++)
        {
            camPerspective[i].fieldOfView /= aspectRatio;
        }
    }
}
