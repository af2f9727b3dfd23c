/*
 * Pairs a sparkline's placement range with the range of data it plots and its chart type.
 */
using SolreTor.PublicCommons.OfficeUnit.UnitV2;

namespace SolreTor.PublicCommons.OfficeUnit
{
    public class SheetSparkLinesInfo
    {
        public SheetCellRangeInfo PointRnage { get; set; }
        public SheetCellRangeInfo DataRange { get; set; }
        public SparkLinesTypeDtoEnum SparkLinesType { get; set; }
    }
}
