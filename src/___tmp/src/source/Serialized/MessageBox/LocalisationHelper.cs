using UnityEngine;
using TMPro;

public class LocalisationHelper : MonoBehaviour
{
	public TextData textData;
	public int textIndex;

	private TMP_Text mText;

	void Start()
	{
		UpdateText();
	}

	public void UpdateText()
	{
		if (!mText)
		{
			mText = GetComponent<TMP_Text>();
		}

		if (mText)
		{
			mText.text = new LocalisationGameUtility(textData).GetText(textIndex, PlayerType.MainPlayer);
		}
	}
}
