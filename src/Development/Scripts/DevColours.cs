/*
 * Defines fixed, fully opaque Color32 constants for development drawing: greys at quarter steps,
 * then red, green, blue, cyan, magenta and yellow in dark, full and light shades, plus one orange.
 */
using UnityEngine; // For Color32 values.

public class DevColours
{
    // Greyscale:
    public static readonly Color32 Black = new Color32(0x00, 0x00, 0x00, 255);
    /// <summary>
    /// Channel bytes run from 0 to 255: 0x40 is 64, 0x80 is 128 and 0xc0 is 192, roughly a quarter,
    /// a half and three quarters of full white.
    /// </summary>
    public static readonly Color32 Grey25 = new Color32(0x40, 0x40, 0x40, 255);
    public static readonly Color32 Grey50 = new Color32(0x80, 0x80, 0x80, 255);
    public static readonly Color32 Grey75 = new Color32(0xc0, 0xc0, 0xc0, 255);
    public static readonly Color32 White = new Color32(0xff, 0xff, 0xff, 255);

    // Colours:
    public static readonly Color32 RedDark = new Color32(0x80, 0x00, 0x00, 255);
    public static readonly Color32 Red = new Color32(0xff, 0x00, 0x00, 255);
    /// <summary>
    /// Dark shades use 0x80 on their lit channels; light shades keep those channels at 0xff and
    /// raise the unlit ones to 0x40, so RedLight is (255, 64, 64).
    /// </summary>
    public static readonly Color32 RedLight = new Color32(0xff, 0x40, 0x40, 255);

    public static readonly Color32 GreenDark = new Color32(0x00, 0x80, 0x00, 255);
    public static readonly Color32 Green = new Color32(0x00, 0xff, 0x00, 255);
    public static readonly Color32 GreenLight = new Color32(0x40, 0xff, 0x40, 255);

    public static readonly Color32 BlueDark = new Color32(0x00, 0x00, 0x80, 255);
    public static readonly Color32 Blue = new Color32(0x00, 0x00, 0xff, 255);
    public static readonly Color32 BlueLight = new Color32(0x40, 0x40, 0xff, 255);

    public static readonly Color32 CyanDark = new Color32(0x00, 0x80, 0x80, 255);
    public static readonly Color32 Cyan = new Color32(0x00, 0xff, 0xff, 255);
    public static readonly Color32 CyanLight = new Color32(0x40, 0xff, 0xff, 255);

    public static readonly Color32 MagentaDark = new Color32(0x80, 0x00, 0x80, 255);
    public static readonly Color32 Magenta = new Color32(0xff, 0x00, 0xff, 255);
    public static readonly Color32 MagentaLight = new Color32(0xff, 0x40, 0xff, 255);

    public static readonly Color32 YellowDark = new Color32(0x80, 0x80, 0x00, 255);
    public static readonly Color32 Yellow = new Color32(0xff, 0xff, 0x00, 255);
    public static readonly Color32 YellowLight = new Color32(0xff, 0xff, 0x40, 255);
    /// <summary>
    /// Alpha is written as 0xff here, which is the same 255 as the others; green 0x9f is 159 and
    /// blue 0x11 is 17.
    /// </summary>
    public static readonly Color32 Orange = new Color32(0xff, 0x9f, 0x11, 0xff);
}
