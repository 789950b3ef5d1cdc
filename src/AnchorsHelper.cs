using UnityEngine;

public class AnchorsHelper : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        transform.localPosition = Vector3.zero;
        transform.localScale = new Vector3(1, 1, 1);
        RectTransform rectTransform = this.GetComponent<RectTransform>();
        // Zero offsets make the rect match its anchor area exactly, filling the parent when the
        // anchors stretch.
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);
        print(rectTransform.rect);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
