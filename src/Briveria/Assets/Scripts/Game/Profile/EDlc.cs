public enum EDlc
{
	Invalid = -1
}
