public static class FFInputID
{
    public const int CONV_ACCEPT = RewiredConsts.Action.MenuSubmit;
    public const int CONV_DECLINE = RewiredConsts.Action.MenuCancel;
}
