public class GroundRigidbodyMoverEnter : EventParams
{
}
