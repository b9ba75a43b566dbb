/*
 * Lets the player handle an object by touch: one finger rotates it in world space, and two fingers
 * pinch to scale it evenly. The previous frame's two touches are kept so the change in finger
 * distance can be measured.
 */
using UnityEngine;

public class PinchZoomController : MonoBehaviour
{
    private Touch oldTouch1;
    private Touch oldTouch2;

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.touchCount <= 0)
        {
            return;
        }

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            Vector2 delta = touch.deltaPosition;
            // A horizontal drag turns the object around the world down axis, and a vertical drag
            // turns it around the world right axis, one degree per pixel.
            transform.Rotate(Vector3.down * delta.x, Space.World);
            transform.Rotate(Vector3.right * delta.y, Space.World);
            return;
        }

        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);
        // When the second finger lands, only the baseline is recorded, so no stale positions are
        // compared.
        if (newTouch2.phase == TouchPhase.Began)
        {
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }

        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
        float offset = newDistance - oldDistance;
        // Example: fingers spreading by 50 px add 0.5 to every axis.
        float scaleFactor = offset / 100f;
        Vector3 localScale = transform.localScale;
        Vector3 scale = new Vector3(localScale.x + scaleFactor, localScale.y + scaleFactor, localScale.z + scaleFactor);
        // A step that would take any axis to 0.3 or below is rejected whole.
        if (scale.x > 0.3f && scale.y > 0.3f && scale.z > 0.3f)
        {
            transform.localScale = scale;
        }

        oldTouch1 = newTouch1;
        oldTouch2 = newTouch2;
    }
}
