using System.Drawing;
using System.Text.RegularExpressions;

namespace SolreTor.PublicCommons.Utils;

public static class ColorUtil
{
    /// <summary>
    /// The default colour is used when szPen is blank or names no known colour.
    /// </summary>
    public static Pen  Convert2Pen(string szPen, float width = 1 ,string defaultColor= "#000000" ) => new Pen(Convert2Color(szPen, defaultColor)){Width=width};
    

    public static Pen  Convert2Pen(Color color, float width = 1 ) => new Pen(color,width);
      
    public static string Convet2PenStr( Pen pen) => ColorTranslator.ToHtml(pen.Color);

    public static Brush Convert2Brush(string szBrusn) => new SolidBrush(Convert2Color(szBrusn, "#000000"));

    /// <summary>
    /// Throws InvalidCastException for any brush that is not a SolidBrush.
    /// </summary>
    public static string Convert2BrushStr(Brush brush) => ColorTranslator.ToHtml(((SolidBrush)brush).Color);    
    
    public static Brush Convert2Brush(Color color) => Convert2Brush(Convert2ColorStr(  color));
    
    /// <summary>
    /// Convert Color RGB to Hex
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    public static string  Convert2ColorStr(this Color color)            //转为16进制
    {
        // Alpha is dropped, so a half-transparent red gives #FF0000.
        return  "#" +  color.R.ToString("X2") +  color.G.ToString("X2") + color.B.ToString("X2"); 
    }

    /// <summary>
    ///  字符串 转换为 Color ,,若无法转换成{Color} 则返回制定的默认黑色或默认颜色
    /// </summary>
    /// <param name="szColor">1,2,3|"RED"|"#000000" |Red </param>
    /// <param name="defaultStr"></param>
    /// <returns></returns>
    public static Color Convert2Color(string szColor, string defaultStr="#000000")
    {
        // Null, empty or whitespace input gives the default colour, black unless another is
        // passed.
        if (string.IsNullOrWhiteSpace(szColor)) return ColorTranslator.FromHtml(defaultStr);
        if (szColor.StartsWith("#"))//#000000 色值
        {
            return ColorTranslator.FromHtml(szColor);
        }
        if (Regex.IsMatch(szColor, @"[,]"))//192,192,192   RGB 值
        {
            string[]? rgbParts = szColor.Split(',');
            if (rgbParts.Length >= 3)
            {
                // The original comma text is passed to FromHtml.
                return ColorTranslator.FromHtml(szColor);
            }
        }

        // Any text with a word character gets here; an unknown name falls through to the default.
        if( Regex.IsMatch(szColor, @"\w+") && Color.FromName(szColor).IsKnownColor)//红 Red  颜色
        {  
            return  Color.FromName(szColor); 
        }

        // 无法转换成{Color} 则返回制定的默认黑色或默认颜色
        return ColorTranslator.FromHtml(defaultStr);
    }

    public static Color FromRGB(int R, int G, int B)
    {
        return Color.FromArgb(R, G, B);
    }

}
