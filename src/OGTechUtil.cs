using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public static class OGTechUtil
{
    private static readonly Random s_random = new Random();

    /// <summary>
    /// Reads a brace-wrapped list such as "{4,0,3,60,2,100}"; "{}" gives an empty array.
    /// </summary>
    public static int[] ConvertStringtoIntArray(string s)
    {
        string[] items = s.Trim().TrimStart('{').TrimEnd('}').Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        return Array.ConvertAll(items, int.Parse);
    }

    /// <summary>
    /// PadZero(7, 4) gives "0007".
    /// </summary>
    public static string PadZero(int value, int width)
    {
        return value.ToString().PadLeft(width, '0');
    }

    /// <summary>
    /// Random lower-case letters, between minLen and maxLen of them.
    /// </summary>
    public static string GenerateRandomWord(int minLen, int maxLen)
    {
        int length = s_random.Next(minLen, maxLen + 1);
        StringBuilder word = new StringBuilder(length);
        for (int i = 0; i < length; i++)
        {
            word.Append((char)('a' + s_random.Next(26)));
        }
        return word.ToString();
    }

    /// <summary>
    /// The object as indented XML under a title line, for logs; withDeclaration keeps the XML
    /// declaration.
    /// </summary>
    public static string ConvertObjectToXmlString(object obj, string title, bool withDeclaration)
    {
        if (obj == null)
        {
            return title + ": null";
        }
        XmlWriterSettings settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = !withDeclaration };
        StringWriter text = new StringWriter();
        using (XmlWriter writer = XmlWriter.Create(text, settings))
        {
            new XmlSerializer(obj.GetType()).Serialize(writer, obj);
        }
        return title + ":\n" + text;
    }
}
