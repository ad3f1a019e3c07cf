using UnityEngine;

namespace ChooChoo
{
    /// <summary>
    /// Singleton that turns finished mouse drags into turns, through classic or inverted controls.
    /// </summary>
    public class CustomInput : MonoBehaviour
    {
        public static CustomInput Instance;

        public delegate void TurnedLeft();

        public delegate void TurnedRight();

        public TurnedLeft OnTurnedLeft;
        public TurnedRight OnTurnedRight;

        public TouchInput TouchInput = new TouchInput();

        [SerializeField] private bool invertedControls;

        private ITurnable turnable;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        /// <summary>
        /// Runs after every Awake, so the turn handlers are subscribed before the controls copy them.
        /// </summary>
        private void Start()
        {
            if (invertedControls)
                turnable = new InputInverted(ref OnTurnedLeft, ref OnTurnedRight);
            else
                turnable = new InputClassic(ref OnTurnedLeft, ref OnTurnedRight);

            GetComponent<MouseInput>().OnMouseDragPointerUp += Turn;
        }

        private void Turn(Position direction)
        {
            if (direction == Position.Left)
                turnable.TurnLeft();
            else
                turnable.TurnRight();
        }
    }
}
