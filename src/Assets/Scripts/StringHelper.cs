/*
 * Converts a hex string to bytes, two characters per byte with the first one as the high nibble;
 * odd lengths throw.
 */
using System;

public static class StringHelper
{
    public static byte[ ] StringToByteArray(string hex)
    {
        if ((hex.Length % 2) == 1)
            throw new Exception("The binary key cannot have an odd number of digits");

        byte[] arr = new byte[hex.Length >> 1];

        for (int i = 0; i<hex.Length >> 1; ++i)
        {
            arr[i] = (byte)((GetHexVal(hex[i << 1]) << 4) + (GetHexVal(hex[(i << 1) + 1])));
        }

        return arr;
    }

    public static int GetHexVal(char hex)
    {
        int val = (int)hex;
        // Character code offsets: digits subtract 48, upper case subtracts 55 and lower case
        // subtracts 87, so 'B' (66) gives 11 and "1B" gives 27.
        return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
    }
}
