/*
 * Each frame, places this element at the mouse position, converted into the local space of the
 * assigned canvas through its world camera.
 */
using UnityEngine;
public class UIUseMousePos : MonoBehaviour
{
    public Vector2 offset; 
    public Canvas myCanvas;
    void Start()
    {
        
    }

    void Update()
    {
        Vector2 pos = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);

        transform.localPosition = pos;    

    }
}
