/*
 * Holds the fixed formatting table for Word output. HeadingStylePair gives every HeadingEnum level
 * a StyleModel of font size, font name, colours and boldness, and heading2sytleName gives the same
 * levels their style ids. The private fields above feed those entries, so changing one field can
 * move several levels at once. For example, simpleTextFontSize sets body text and levels three to
 * six together. Everything here is static and, except _g, read-only.
 */
namespace SolreTor.PublicCommons.OfficeUnit;

using SolreTor.PublicCommons.Utils;
using System.Collections.Generic;
using System.Drawing;
public static partial class WordUtil
{
    #region 变量
    /// <summary>
    /// Only 二级标题 uses this size; 一级标题 and 大标题 carry the literal sizes 22 and 24 in the dictionary.
    /// </summary>
    private static readonly int lv2FontSize = 16;
    /// <summary>
    /// Shared by 正文 and 三级 to 六级标题, so those levels differ from body text only by IsBold.
    /// </summary>
    private static readonly int simpleTextFontSize = 14;
    private static readonly int tableTextFontSize = 11;
    private static readonly string tableTextFontName = "宋体";
    /// <summary>
    /// 三级标题 spells this font name literally rather than through this field, so changing the body
    /// font here leaves level three as it was.
    /// </summary>
    private static readonly string simpleTextFontName = "仿宋GB2312";
    private static readonly int defaultFontnum = 2;
    private static readonly string endl = System.Environment.NewLine;
    /// <summary>
    /// Every entry uses black text on a white background; no level changes either colour.
    /// </summary>
    private static readonly Color simpleTextFontColor = Color.Black;
    private static readonly Color simpleTextBackColor = Color.White;
    private static Graphics _g;
    /// <summary>
    /// 标题和样式的详细属性字典
    /// </summary>
    public static readonly Dictionary<HeadingEnum, StyleModel> HeadingStylePair = new Dictionary<HeadingEnum, StyleModel>()
    {
        {HeadingEnum.正文,new StyleModel() {
            FontSize = simpleTextFontSize,
            FontName =simpleTextFontName,
            FontColor=simpleTextFontColor,
            BackColor=simpleTextBackColor,
            IsBold=false}},
        {HeadingEnum.大标题,new StyleModel() {
            FontSize = 24,
            FontName ="小标宋",
            FontColor=simpleTextFontColor,
            BackColor=simpleTextBackColor,
            IsBold=true}},
        {HeadingEnum.一级标题,new StyleModel() {
            FontSize = 22,
            FontName = "小标宋",
            FontColor=simpleTextFontColor,
            BackColor=simpleTextBackColor,
            IsBold=true}},
        {HeadingEnum.二级标题,new StyleModel() {
            FontSize = lv2FontSize,
            FontName = "黑体",
            FontColor=simpleTextFontColor,
            BackColor=simpleTextBackColor,
            IsBold=true}},
        {HeadingEnum.三级标题,new StyleModel() {
            FontSize = simpleTextFontSize,
            FontName = "仿宋GB2312",
            FontColor=simpleTextFontColor,
            BackColor=simpleTextBackColor,
            IsBold=true}},
        {HeadingEnum.四级标题,new StyleModel() {
            FontSize = simpleTextFontSize,
           FontName = simpleTextFontName,
            FontColor=simpleTextFontColor,
            BackColor=simpleTextBackColor,
            IsBold=true}},
        {HeadingEnum.五级标题,new StyleModel() {
            FontSize = simpleTextFontSize,
            FontName = simpleTextFontName,
            FontColor=simpleTextFontColor,
            BackColor=simpleTextBackColor,
            IsBold=true}},
        {HeadingEnum.六级标题,new StyleModel() {
            FontSize = simpleTextFontSize,
           FontName =simpleTextFontName,
            FontColor=simpleTextFontColor,
            BackColor=simpleTextBackColor,
            IsBold=true}},
    };

    /// <summary>
    /// These ids must match the style ids registered in Init, "1" to "6"; 大标题, like 正文, has no
    /// registered style and is written with its own StyleModel.
    /// </summary>
    private static readonly Dictionary<HeadingEnum, string> heading2sytleName = new Dictionary<HeadingEnum, string>()
    {
        {HeadingEnum.正文,""},
        {HeadingEnum.大标题,""},
        {HeadingEnum.一级标题,"1"},
        {HeadingEnum.二级标题,"2"},
        {HeadingEnum.三级标题,"3"},
        {HeadingEnum.四级标题,"4"},
        {HeadingEnum.五级标题,"5"},
        {HeadingEnum.六级标题,"6"},
    };
    #endregion
}
