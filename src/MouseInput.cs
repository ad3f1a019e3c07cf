/*
 * Measures horizontal travel from the press position every frame the left button is held, raising
 * OnMouseDragPointerDown while held and OnMouseDragPointerUp on release, or OnMouseDragAborted
 * when the travel is under minimumMouseDragDistance. The events start as empty handlers, so
 * invoking them needs no null check.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ChooChoo
{
    /// <summary>
    /// Turns horizontal left-button drags into left or right events: a press records the start,
    /// holding reports the drag so far and the release reports the finished drag.
    /// </summary>
    public class MouseInput : MonoBehaviour
    {
        private const int MOUSE_BUTTON_LEFT_ID = 0;

        public UnityAction<Position> OnMouseDragPointerDown = (Position direction) => { };
        public UnityAction<Position> OnMouseDragPointerUp = (Position direction) => { };
        public UnityAction OnMouseDragAborted = () => { };

        [SerializeField] private float minimumMouseDragDistance = 1f;
        private bool isDragging;

        private Vector2 mouseLastPosition = Vector2.zero;

        private void Update()
        {
            // The press frame only records the start; GetMouseButton is also true on that frame,
            // and the else keeps it from being measured as a zero-length drag.
            if (Input.GetMouseButtonDown(MOUSE_BUTTON_LEFT_ID))
            {
                mouseLastPosition = Input.mousePosition;
                isDragging = true;
            }
            else if (isDragging && Input.GetMouseButton(MOUSE_BUTTON_LEFT_ID))
                ProcessMouseDown(Input.mousePosition.x);
            else if (isDragging && Input.GetMouseButtonUp(MOUSE_BUTTON_LEFT_ID))
            {
                isDragging = false;
                ProcessMouseUp(Input.mousePosition.x);
            }
        }

        /// <summary>
        /// Runs on every held frame, so listeners get Left, Right or an abort repeatedly, including
        /// aborts while the drag is still under the threshold.
        /// </summary>
        private void ProcessMouseDown(float mousePositionX)
        {
            // Positive when the pointer moved left: pressed at x=300 and now at 250 gives 50,
            // reported as Left.
            var result = mouseLastPosition.x - mousePositionX;

            if (Mathf.Abs(result) < minimumMouseDragDistance)
            {
                OnMouseDragAborted();
                return;
            }

            if (result > 0)
                OnMouseDragPointerDown(Position.Left);
            else
                OnMouseDragPointerDown(Position.Right);
        }

        private void ProcessMouseUp(float mousePositionX)
        {
            var result = mouseLastPosition.x - mousePositionX;

            if (Mathf.Abs(result) < minimumMouseDragDistance)
            {
                OnMouseDragAborted();
                return;
            }

            if (result > 0)
                OnMouseDragPointerUp(Position.Left);
            else
                OnMouseDragPointerUp(Position.Right);
        }
    }
}
