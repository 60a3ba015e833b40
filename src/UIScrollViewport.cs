using UnityEngine;

public class UIScrollViewport : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector3(720, 1280, 0);
    }
}
