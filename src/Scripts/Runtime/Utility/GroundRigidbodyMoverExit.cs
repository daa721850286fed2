public class GroundRigidbodyMoverExit : EventParams
{
}
