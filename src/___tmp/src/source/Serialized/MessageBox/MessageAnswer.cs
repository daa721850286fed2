public enum MessageAnswer
{
	NotShown = -1,
	Yes = 0,
	No,
	Ok
}
