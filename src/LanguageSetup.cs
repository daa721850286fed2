using UnityEngine;

[CreateAssetMenu(fileName = "LanguageSetup.asset", menuName = "Briveria/Language Setup", order = 1000)]
public class LanguageSetup : ScriptableObject
{
    [System.Serializable]
    public class Setup
    {
        public SystemLanguage language;
        public string locale;
        public int nameIndex;
    }

    public TextData text;
    public Setup[] data;
}
