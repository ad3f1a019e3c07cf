/*
 * Two ITurnable strategies that forward turns to CustomInput delegates: InputClassic calls left
 * for left and right for right, InputInverted swaps them. Each stores the delegate values current
 * at construction; the ref parameters are only read, so handlers added to the caller's fields
 * later do not reach these objects.
 */
namespace ChooChoo
{
    public class InputClassic : ITurnable
    {
        private readonly CustomInput.TurnedLeft turnLeft;
        private readonly CustomInput.TurnedRight turnRight;

        public InputClassic(ref CustomInput.TurnedLeft turnLeft, ref CustomInput.TurnedRight turnRight)
        {
            this.turnLeft = turnLeft;
            this.turnRight = turnRight;
        }

        public void TurnLeft()
        {
            // A null delegate means no handlers, and the call does nothing.
            if (turnLeft != null)
                turnLeft();
        }

        public void TurnRight()
        {
            if (turnRight != null)
                turnRight();
        }
    }

    public class InputInverted : ITurnable
    {
        private readonly CustomInput.TurnedLeft turnLeft;
        private readonly CustomInput.TurnedRight turnRight;

        public InputInverted(ref CustomInput.TurnedLeft turnLeft, ref CustomInput.TurnedRight turnRight)
        {
            this.turnLeft = turnLeft;
            this.turnRight = turnRight;
        }

        public void TurnLeft()
        {
            if (turnRight != null)
                turnRight();
        }

        public void TurnRight()
        {
            if (turnLeft != null)
                turnLeft();
        }
    }
}
