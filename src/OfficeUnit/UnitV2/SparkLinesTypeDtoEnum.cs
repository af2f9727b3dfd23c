/*
 * Sparkline kinds numbered from 1, so a default of 0 matches none of them.
 */
namespace SolreTor.PublicCommons.OfficeUnit.UnitV2;

public enum SparkLinesTypeDtoEnum
{
    折线图 = 1,
    直方图 = 2,
    偏差直方图 = 3
}
