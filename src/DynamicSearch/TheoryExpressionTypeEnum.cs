/*
 * Default and TheoryConstant share 0, so the two are equal values.
 */
namespace SolreTor.PublicCommons.DynamicSearch;

public enum TheoryExpressionTypeEnum
{
    Default=0,
    TheoryConstant = 0,
    TheoryBinary = 1
}
