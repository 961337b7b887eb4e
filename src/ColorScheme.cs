/*
 * Holds a fixed flat-design palette of 22 colours in one static array, a parallel array of display
 * names, and one named static field per entry. Code can pick a colour by position, pairing
 * Colors[i] with ColorNames[i], or by name through the fields. Components are written as 0-255
 * values divided by 255 because Unity's Color takes floats from 0 to 1, so 26/255 is about 0.102.
 */
using UnityEngine;

public class ColorScheme
{
    public ColorScheme()
    {
    }

    // http://flatuicolors.com
    public static Color[] Colors = new Color[]
    {
        // turquoise
        new Color(26.0f / 255, 188.0f / 255, 156.0f / 255),
        new Color(22.0f / 255, 160.0f / 255, 133.0f / 255),

        // green
        new Color(46.0f / 255, 204.0f / 255, 113.0f / 255),
        new Color(39.0f / 255, 174.0f / 255,  96.0f / 255),

        // blue
        new Color(52.0f / 255, 152.0f / 255, 219.0f / 255),
        new Color(41.0f / 255, 128.0f / 255, 185.0f / 255),

        // purple
        new Color(155.0f / 255,  89.0f / 255, 182.0f / 255),
        new Color(142.0f / 255,  68.0f / 255, 173.0f / 255),

        // dark blue
        new Color( 52.0f / 255,  73.0f / 255,  94.0f / 255),
        new Color( 44.0f / 255,  62.0f / 255,  80.0f / 255),

        // yellow/orange
        new Color(241.0f / 255, 196.0f / 255,  15.0f / 255),
        new Color(243.0f / 255, 156.0f / 255,  18.0f / 255),
        new Color(230.0f / 255, 126.0f / 255,  34.0f / 255),
        new Color(211.0f / 255,  84.0f / 255,   0.0f / 255),

        //  red
        new Color(231.0f / 255,  76.0f / 255,  60.0f / 255),
        new Color(192.0f / 255,  57.0f / 255,  43.0f / 255),

        // white/gray/black
        new Color(236.0f / 255, 240.0f / 255, 241.0f / 255),
        new Color(189.0f / 255, 195.0f / 255, 199.0f / 255),
        new Color(149.0f / 255, 165.0f / 255, 166.0f / 255),
        new Color(127.0f / 255, 140.0f / 255, 140.0f / 255),
        Color.black,
        Color.white,
    };

    /// <summary>
    /// Must keep the same order and length as Colors, because names are matched to colours by
    /// position only.
    /// </summary>
    public static string[] ColorNames =
      {
          "Turquoise",
          "GreenSea",
          "Emerland",
          "Nephritis",
          "PeterRiver",
          "BelizeHole",
          "Amethyst",
          "Wisteria",
          "WetAsphalt",
          "MidnightBlue",
          "SunFlower",
          "Orange",
          "Carrot",
          "Pumpkin",
          "Alizarin",
          "Pomegranate",
          "Clouds",
          "Silver",
          "Concrete",
          "Asbestos",
          "Black",
          "White"
      };

    /// <summary>
    /// Static initializers run in source order, so Colors must stay declared above these fields, or
    /// Colors[0] is read while the array is still null. Color is a struct, so each field copies its
    /// value once, and later writes to Colors do not reach it.
    /// </summary>
    public static Color Turquoise = Colors[0];
    public static Color GreenSea = Colors[1];
    public static Color Emerland = Colors[2];
    public static Color Nephritis = Colors[3];
    public static Color PeterRiver = Colors[4];
    public static Color BelizeHole = Colors[5];
    public static Color Amethyst = Colors[6];
    public static Color Wisteria = Colors[7];
    public static Color WetAsphalt = Colors[8];
    public static Color MidnightBlue = Colors[9];
    public static Color SunFlower = Colors[10];
    public static Color Orange = Colors[11];
    public static Color Carrot = Colors[12];
    public static Color Pumpkin = Colors[13];
    public static Color Alizarin = Colors[14];
    public static Color Pomegranate = Colors[15];
    public static Color Clouds = Colors[16];
    public static Color Silver = Colors[17];
    public static Color Concrete = Colors[18];
    public static Color Asbestos = Colors[19];
    public static Color Black = Colors[20];
    /// <summary>
    /// Indices 20 and 21 are Unity's built-in black and white; a new colour needs its name and its
    /// field added at matching positions.
    /// </summary>
    public static Color White = Colors[21];

}
