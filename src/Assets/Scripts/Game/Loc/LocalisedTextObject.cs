using System;

[Serializable]
public class LocalisedTextObject
{
	public TextData TextData;
	public int LocalisedTextIndex;
}
