/*
 * Each frame, moves the assigned UI element to this object's screen point plus a fixed 2D offset.
 */
using UnityEngine;
public class UIFollow : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTrans;
    public Vector2 offset; // 2D偏移量（X/Y轴）
    private void Update()
    {

        Vector2 pos = Camera.main.WorldToScreenPoint(transform.position);
        rectTrans.position = pos + offset;
    }
}
