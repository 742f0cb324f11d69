/*
 * Once at Start, stretches this object's x scale, shifts its x position, or both, by how far the
 * screen's aspect ratio differs from 854:480.
 */
using UnityEngine;

public class AllScreen : MonoBehaviour
{
    public static float allScale = 1f;
    [SerializeField]
    private bool isPosition;
    [SerializeField]
    private bool isScale;

    // Use this for initialization
    void Start()
    {
        float xRoot = 854;
        float yRoot = 480;
        float xHave = Screen.width;
        float yHave = Screen.height;

        // 2340x1080 gives about 1.22, and 854x480 gives 1. Only x is changed.
        float zoom = (yRoot * xHave) / (yHave * xRoot);
        Vector3 scale = gameObject.transform.localScale;

        if (isScale == true)
            gameObject.transform.localScale = new Vector3(scale.x * zoom, scale.y, scale.z);
        if (isPosition == true)
            gameObject.transform.position = new Vector3(transform.position.x * zoom, transform.position.y, transform.position.z);
    }
}
