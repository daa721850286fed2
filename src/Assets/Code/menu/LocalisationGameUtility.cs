/// <summary>
/// Reads the lines of a TextData in the current language, with the button and style tags made for a player.
/// </summary>
public class LocalisationGameUtility
{
    private readonly TextData mTextData;

    public LocalisationGameUtility(TextData textData, bool shouldUpdateMainPlayerName = true)
    {
        mTextData = textData;
    }

    public int Count
    {
        get { return mTextData != null && mTextData.data != null ? mTextData.data.Length : 0; }
    }

    public TextData.Item GetItem(int index)
    {
        if (index < 0 || index >= Count)
        {
            return null;
        }

        return mTextData.data[index];
    }

    public string GetText(int index, PlayerType playerType = PlayerType.MainPlayer)
    {
        TextData.Item item = GetItem(index);
        if (item == null || !TextManager.exists)
        {
            return string.Empty;
        }

        TextManager textManager = TextManager.instance;
        string[] strings = textManager.GetStrings();
        if (strings == null || item.index < 0 || item.index >= strings.Length || string.IsNullOrEmpty(strings[item.index]))
        {
            return string.Empty;
        }

        return textManager.ProcessString(strings[item.index], playerType);
    }
}
