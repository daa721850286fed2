public enum MessageBoxText
{
	QuitToFrontend,
	QuitToHub,
	RestartLevel
}
