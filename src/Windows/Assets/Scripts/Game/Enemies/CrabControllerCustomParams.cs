using System;

public partial class CrabController
{
    [Serializable]
    public struct CustomParams
    {
    }
}
