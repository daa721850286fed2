public enum LevelSecretExit
{
    None,
    SecretExit1
}
