public class StartDestroyEvent : EventParams
{
}
