public enum EDlc
{
	Invalid = -1,
	Dlc1
}
